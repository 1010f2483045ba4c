/*
 * Parses the reader's text replies into tag reads for the filtered tags. Incoming text is appended
 * to a buffer; once it holds at least 15 characters, every tag pattern is run over it, matches are
 * gathered into a cache that is sent as one batch and cleared, and complete lines are cut from the
 * buffer. SetRfidTagFilters builds one pattern per filter from the filter's first eight-digit run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Evsator.Native.Rfid;
using Evsator.Native;

namespace Evsator.Native.Rfid.RFCode
{
    [Component(typeof(IMessageProcessor))]
    public class MessageProcessor : IMessageProcessor
    {
        private const int MinimumTagMessageLength = 15;
        private const string TagNumberExtractionPattern = @"(\d{8})";

        private readonly ITagReadMessage _tagReadMessage;
        private readonly IList<TagReadMessageData> _tagMessageCache;

        internal string[] RfidTagFilters = new string[0];
        internal string[] TagPatterns = new string[0];

        private readonly StringBuilder _messageData = new StringBuilder();

        public MessageProcessor(ITagReadMessage tagReadMessage)
        {
            _tagReadMessage = tagReadMessage;
            _tagMessageCache = new List<TagReadMessageData>();
        }

        public void SetRfidTagFilters(string[] rfidTagFilters)
        {
            RfidTagFilters = new string[rfidTagFilters.Length];
            // The patterns are built aside and swapped in whole, so a read loop never sees a
            // half-filled array.
            var tagPatterns = new string[rfidTagFilters.Length];

            for (var i = 0; i < rfidTagFilters.Length; i++)
            {
                var match = Regex.Match(rfidTagFilters[i], TagNumberExtractionPattern);

                // A filter with no eight-digit run gives an empty value here, and its pattern then
                // needs an empty number field.
                RfidTagFilters[i] = match.Value;

                // For the filter "X12345678", this matches "H,12345678,S45\r" or the same line
                // with M, capturing the tag "12345678" and the signal "45".
                tagPatterns[i] = $@"(?<=(?:H|M),)({match}),S(\d{{1,3}})\r";
            }

            TagPatterns = tagPatterns;
        }

        public void ProcessMessage(string messageData)
        {
            _messageData.Append(messageData);

            // "H,12345678,S45\r" is exactly 15 characters; a shorter buffer waits for more text.
            if (_messageData.Length < MinimumTagMessageLength)
            {
                return;
            }

            foreach (var tagPattern in TagPatterns)
            {
                ExtractTagMessage(tagPattern);
            }

            // Complete lines are dropped after the scan; the text after the last one is kept, so a
            // line split across two scans is read whole.
            _messageData.Remove(0, _messageData.ToString().LastIndexOf('\r') + 1);

            if (_tagMessageCache.Count <= 0)
            {
                return;
            }

            // One Send per call carries the matches from every pattern, and the cache is cleared
            // right after, so each batch is sent once.
            SendMessageCache();
            ClearMessageCache();
        }

        private void ExtractTagMessage(string tagPattern)
        {
            var matches = Regex.Matches(_messageData.ToString(), tagPattern);

            foreach (Match match in matches)
            {
                var tagReadMessage = CreateTagReadMessage(match.Groups[1].Value, match.Groups[2].Value);

                _tagMessageCache.Add(tagReadMessage);
            }
        }

        private static TagReadMessageData CreateTagReadMessage(string tagNumber, string rssi)
        {
            // The one to three captured digits are negated, so "45" becomes an Rssi of -45.
            return new TagReadMessageData { Id = tagNumber, Rssi = -int.Parse(rssi), TagType = TagType.Active };
        }

        private void SendMessageCache()
        {
            _tagReadMessage.Send(_tagMessageCache);
        }

        private void ClearMessageCache()
        {
            _tagMessageCache.Clear();
        }
    }
}
