/*
 * Holds one log record, with each value a string that is serialized under the snake_case JSON name
 * in its attribute.
 */
using Newtonsoft.Json;
using System;

namespace SELRIZA.Logger.Models
{
    [Serializable]
    public class LogItem
    {
        [JsonProperty("date")]
		public string Date { get; set; }

        [JsonProperty("log_type")]
		public string LogType { get; set; } 

        [JsonProperty("entity_or_screen")]
        public string EntityOrScreen { get; set; }

		[JsonProperty("data")]
		public string Data { get; set; }
    }
}
