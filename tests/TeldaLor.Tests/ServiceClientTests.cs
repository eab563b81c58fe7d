/*
 * Checks ServiceClient's lookup of a contact name by phone number against a supplied directory
 * list, the console output of its adapter-error callback, and ACAUtility's digit spelling. Each
 * client is built for extension 201 with its Contacts set directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DesktopIntegration.Adapter;
using Xunit;

namespace TeldaLor.Tests
{
    public class ServiceClientTests
    {
        private static ServiceClient ClientWith(List<directoryContact> contacts)
        {
            return new ServiceClient(new ClientConfig { extn = "201" }) { Contacts = contacts };
        }

        /// <summary>
        /// The one contact holds a different number in each of its four phone fields, so each case
        /// shows that a match in that field gives the same full name.
        /// </summary>
        [Theory]
        [InlineData("100")]
        [InlineData("200")]
        [InlineData("300")]
        [InlineData("400")]
        public void GetContactNameByNumber_FindsNumberInEachPhoneField(string number)
        {
            ServiceClient client = ClientWith(new List<directoryContact>
            {
                new directoryContact { firstName = "Ann", lastName = "Lee", primaryPhone = "100", workPhone = "200", mobilePhone = "300", otherPhone = "400" }
            });

            Assert.Equal("Ann Lee", client.GetContactNameByNumber(number));
        }

        [Fact]
        public void GetContactNameByNumber_LastNameAloneNoMatchAndNullContacts()
        {
            ServiceClient client = ClientWith(new List<directoryContact>
            {
                new directoryContact { firstName = "", lastName = "Smith", primaryPhone = "555" }
            });

            // First and last names are joined by one space even when the first name is empty,
            // giving " Smith"; an unknown number and a null Contacts list both give an empty
            // string, not null.
            Assert.Equal(" Smith", client.GetContactNameByNumber("555"));
            Assert.Equal("", client.GetContactNameByNumber("556"));
            Assert.Equal("", ClientWith(null).GetContactNameByNumber("555"));
        }

        [Fact]
        public void AdapterErrorOccured_WritesMessageToConsole()
        {
            // Console output is redirected into a StringWriter and restored in finally, so a
            // throwing call cannot leave later tests writing into this writer.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                ClientWith(null).AdapterErrorOccured(new AdapterError { Message = "link failed" });
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("link failed", output.ToString());
        }

        [Fact]
        public void GetTranslatedNumber_SpellsDigitsAndKeepsOtherCharacters()
        {
            Assert.Equal("four", ACAUtility.GetTranslatedNumber("4"));
            Assert.Equal("zero", ACAUtility.GetTranslatedNumber("0"));
            // A character that is not a digit comes back unchanged.
            Assert.Equal(".", ACAUtility.GetTranslatedNumber("."));
        }
    }
}
