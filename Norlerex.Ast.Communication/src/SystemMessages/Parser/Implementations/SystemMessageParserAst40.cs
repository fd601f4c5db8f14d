/*
 * Turns the Ast40 message page into SystemMessage objects. The page is cut to the text between the
 * valspace marker and the centered div, stripped of div and break tags, and scanned for rows made
 * of a timestamp, a text, a colon and a numeric code. Each row is then taken apart in order:
 * timestamp first, then text, then code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Norlerex.Domain.Models.Topics.ProcessMessages.SystemMessages;

namespace Norlerex.Ast.Communication.SystemMessages.Parser.Implementations
{
    public class SystemMessageParserAst40 : ISystemMessageParser
    {
        private readonly string StartElement = "id=\"valspace\">";
        private readonly string EndElement = "<div class=\"centered\">";
        /// <summary>
        /// Row form: yyyy-MM-dd HH:mm:ss, a space, word or space characters, a colon, a space, then
        /// digits. A colon is not in the text class, so the text part of a row stops at its colon.
        /// </summary>
        private readonly string MatchSystemMessageRow = @"\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2} [\w\s\d]*: \d+";
        private readonly string MatchDatetime = @"\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}";
        private readonly string MatchMessageText = @"[\w\s\d]*";
        private readonly string MatchErrorCode = @"\d*$";
        private readonly string RemoveRegExStartDiv = @"<div id=""valspace""> ";
        private readonly string RemoveRegExBreak = @"<br>";
        private readonly string RemoveRegExEndDiv = @"</div>";

        public List<SystemMessage> GetSystemMessageFromHtmlPage(string htmlPage)
        {
            // If the end marker is missing or lies before the start, the length is negative and
            // Substring throws ArgumentOutOfRangeException. A missing start marker makes the cut
            // begin near the start of the page instead.
            var startIndexMessages = htmlPage.IndexOf(StartElement, StringComparison.Ordinal) + StartElement.Length;
            var endIndexMessages = htmlPage.IndexOf(EndElement, StringComparison.Ordinal);
            
            var length = endIndexMessages - startIndexMessages;
            var systemMessagesPage = GetSystemMessageWithoutHtmlElements(htmlPage, startIndexMessages, length);
            return ParseMessages(systemMessagesPage);
        }

        /// <summary>
        /// Builds a new Regex on each call and deletes every match of the pattern.
        /// </summary>
        private static string Remove(string regEx, string input)
        {
            var regex = new Regex(regEx);
            return regex.Replace(input, string.Empty);
        }

        /// <summary>
        /// Parse a string of system messages, where each message is separated with a newline, into a list of system messages
        /// </summary>
        /// <param name="messagesAsText">String, which should have 1 or more messages, separated by a newline</param>
        /// <returns>One or more system messages as list</returns>
        protected List<SystemMessage> ParseMessages(string messagesAsText)
        {
            var list = new List<SystemMessage>();
            var regexDateTime = new Regex(MatchDatetime);
            var regexMessageText = new Regex(MatchMessageText);
            var regexErrorCode = new Regex(MatchErrorCode);
            var regex = new Regex(MatchSystemMessageRow);
            var matches = regex.Matches(messagesAsText);
            // Text that does not fit the row pattern is skipped without error, and a page with no
            // rows gives an empty list.
            foreach (Match systemMessageItem in matches)
            {
                var systemMessage = ProcessSystemMessage(regexDateTime, regexMessageText, regexErrorCode, systemMessageItem);
                list.Add(systemMessage);
            }

            return list;
        }

        private static SystemMessage ProcessSystemMessage(Regex dateTimeRegEx, Regex messageTextRegEx, Regex errorCodeRegex,
            Match item)
        {
            var systemMessageString = item.Value;
            var datetimeString = dateTimeRegEx.Match(systemMessageString).Value;
            // Exact invariant format, so the result does not depend on the current culture.
            var datetime = DateTime.ParseExact(datetimeString, "yyyy-MM-dd HH:mm:ss",
                CultureInfo.InvariantCulture);
            systemMessageString = systemMessageString.Replace(datetimeString, string.Empty);
            var messageText = messageTextRegEx.Match(systemMessageString).Value.Trim();
            // Replace with an empty old value throws ArgumentException, hence the length check.
            // Example: for the row <timestamp> Overload: 17, removing the timestamp leaves "
            // Overload: 17", the text is Overload, and " : 17" remains.
            systemMessageString = messageText.Length == 0 ? systemMessageString : systemMessageString.Replace(messageText, string.Empty);
            // \d*$ then takes the trailing 17, which becomes both MessageId and MessageCode; the
            // message text is not stored.
            var errorCodeString = errorCodeRegex.Match(systemMessageString).Value;
            // The row pattern requires at least one digit, so the code part is not empty.
            var errorCode = int.Parse(errorCodeString, CultureInfo.InvariantCulture);

            return new SystemMessage()
            {
                MessageId = errorCode,
                OccuredOn = datetime,
                MessageCode = errorCode
            };
        }

        private string GetSystemMessageWithoutHtmlElements(string htmlPage, int startIndex, int length)
        {
            // Removing the start div only matters if the cut still contains it, while break and
            // end div tags are removed wherever they occur.
            var systemMessageString = htmlPage.Substring(startIndex, length);
            systemMessageString = Remove(RemoveRegExStartDiv, systemMessageString);
            systemMessageString = Remove(RemoveRegExBreak, systemMessageString);
            systemMessageString = Remove(RemoveRegExEndDiv, systemMessageString);
            return systemMessageString;
        }
    }
}
