/*
 * Splits an MQTT topic on '/' once, in the constructor, and exposes the segments by position. The
 * named properties read fixed indexes 0 to 3. Indexes past the end return an empty string, so
 * short topics yield empty segments.
 */
using System;

namespace SelreFen.MqttR.Client
{
    class TopicParser
    {
        public string Topic { get; private set; }

        /// <summary>
        /// topic 深度
        /// </summary>
        public int Depths { get { return dirs.Length; } }

        /// <summary>
        /// API根目录
        /// </summary>
        public string Root { get { return this[0]; } }

        /// <summary>
        /// RTC子目录
        /// </summary>
        public string SYLAVIO { get { return this[1]; } }

        /// <summary>
        /// 客户端ID目录
        /// </summary>
        public string ClientId { get { return this[2]; } }

        /// <summary>
        /// 状态码  
        /// 说明：
        /// 1.请求操作 请求方发布请求到服务端时使用:DEV/网关/GW/请求方ID/200（默认）
        /// 2.响应分支 服务端响应请求时指定状态码:DEV/网关/GW/请求方ID/200或者DEV/网关/GW/请求方ID/400或者DEV/网关/GW/请求方ID/404
        /// </summary>
        public StatusCode Status 
        {
            get 
            {
                var key = this[3];
                try
                {
                    // Segment 3 is parsed as an int and cast, so "a/b/c/404" gives
                    // (StatusCode)404. Empty or non-numeric text falls to default(StatusCode).
                    return (StatusCode)int.Parse(key);
                }
                catch
                {
                    return default(StatusCode);
                }
            }
        }

        public TopicParser(string topic)
        {
            Topic = topic;
            // Split keeps empty segments, so "A//B" has three segments with an empty middle one.
            // The topic must not be null.
            dirs = Topic.Split('/');
        }

        private string[] dirs = new string[0];

        /// <summary>
        /// topic段
        /// </summary>
        public string this[int idx]
        {
            get
            {
                // An index at or past the segment count gives an empty string, so "A/B" returns
                // empty for this[2].
                if (dirs != null && dirs.Length > 0 &&  idx < dirs.Length)
                {
                    return dirs[idx];
                }
                return string.Empty;
            }
        } 
    }
}
