/*
 * Maps one JSON command entry onto properties through System.Text.Json name attributes; CmdName is
 * typed object, so any JSON value there still deserializes.
 */
using System.Text.Json.Serialization;

namespace VELSANIA.DashCam
{
    public class CommandItem
    {
        [JsonPropertyName("cmd")]
        public string Cmd { get; set; }

        [JsonPropertyName("value")]
        public string Value { get; set; }

        [JsonPropertyName("cmdvalue")]
        public string CmdValue { get; set; }

        [JsonPropertyName("no")]
        public int No { get; set; }

        [JsonPropertyName("cmdname")]
        public object CmdName { get; set; }
    }
}
