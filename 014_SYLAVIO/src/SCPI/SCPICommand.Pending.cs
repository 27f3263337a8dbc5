using System;
using System.IO;
using System.Text.RegularExpressions;
using ProtoBuf;
using SelreFen.Protocols.SCPI;

namespace SYLAVIO.SCPI
{
    // The members of SCPICommand.6.cs and SCPICommand.7.cs that SCPICommand.4.cs and .5.cs call,
    // while .6 and .7 are not in the build. Delete this file when they come in.
    public partial class SCPICommand
    {
        static SYLAVIO.Module.Electric.ElectricalHartChannel hartChannel = SYLAVIO.Module.Electric.ElectricalChannel.CHA_HART;

        /// Matches a value that starts and ends with a double quote, so it needs at least two
        /// characters: "\"abc\"" and "\"\"" match, while "abc" and a lone quote do not. "." does
        /// not match a newline, so a quoted value containing one counts as unquoted. IgnoreCase has
        /// no effect on this pattern.
        /// </summary>
        private static bool IsQuoStr(string value)
        {
            string pattern = @"^"".*""$";
            
            return  Regex.IsMatch(value, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Serializes with protobuf-net and returns the Base64 text, with a checksum of the same
        /// serialized bytes in sumBody.
        /// </summary>
        private static string ConvertToBase64(object ob,out ushort sumBody)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                //序列化实例。
                Serializer.Serialize(memoryStream, ob);

                // Serialize leaves the position at the end of the stream, so it must be rewound or
                // Read returns nothing. One Read fills the buffer because a MemoryStream returns
                // every remaining byte requested.
                memoryStream.Position = 0;
                Byte[] bytes = new byte[memoryStream.Length];
                memoryStream.Read(bytes, 0, bytes.Length);

                var base64String = Convert.ToBase64String(bytes);

                var checksum = new SelreFen.CRC.CRCEntity(SelreFen.CRC.CRCCoding.Sum);
                // The checksum covers the raw protobuf bytes, not the Base64 text, so the host has
                // to decode before comparing. The result is narrowed to ushort.
                sumBody = (ushort)checksum.Sum(bytes);
                memoryStream.Close();
                memoryStream.Dispose();
                return
                    base64String;
            }
        }
    }
}
