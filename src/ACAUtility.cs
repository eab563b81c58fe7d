using System;
using System.Speech.Synthesis;
using System.Windows;

namespace TeldaLor
{
    public static class ACAUtility
    {
        private static readonly object SpeechLock = new object();
        private static readonly string[] DigitWords =
            { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };

        /// <summary>
        /// The program's texts from Strings.xaml, merged into the application's resources.
        /// </summary>
        public static ResourceDictionary ResourceStrings
        {
            get
            {
                return Application.Current.Resources;
            }
        }

        /// <summary>
        /// Speaks a MessageTTS, one prompt at a time. A failure is written to the console.
        /// </summary>
        public static void PromptHigh(object message)
        {
            lock (SpeechLock)
            {
                try
                {
                    using (SpeechSynthesizer synthesizer = new SpeechSynthesizer())
                    {
                        synthesizer.SetOutputToDefaultAudioDevice();
                        synthesizer.Speak(((MessageTTS)message).Text);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }
            }
        }

        /// <summary>
        /// The spoken word for one character of a number; anything but a digit comes back as it is.
        /// </summary>
        public static string GetTranslatedNumber(string number)
        {
            if (number.Length == 1 && number[0] >= '0' && number[0] <= '9')
            {
                return DigitWords[number[0] - '0'];
            }
            return number;
        }
    }
}
