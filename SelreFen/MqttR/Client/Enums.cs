namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// Values are sent as numbers, so each member's number must stay fixed.
    /// </summary>
    public enum ResponseCode
    {
        /// <summary>
        /// Success code. The 1xx codes mark command-level failures, and 201 marks an offline
        /// device.
        /// </summary>
        _200 = 200,
        /// <summary>
        /// 设备不在线
        /// </summary>
        _201 = 201,
        /// <summary>
        /// 没有权限执行此指令
        /// </summary>
        _100 = 100,
        /// <summary>
        /// 无法识别的指令
        /// </summary>
        _101 = 101,
        /// <summary>
        /// 数据类型不匹配
        /// </summary>
        _102 = 102,
        /// <summary>
        /// 数值超出范围
        /// </summary>
        _103 = 103,
        /// <summary>
        /// 发送字符超长
        /// </summary>
        _104 = 104,
        /// <summary>
        /// 设备忙
        /// </summary>
        _105 = 105,
        /// <summary>
        /// 非法的设备ID
        /// </summary>
        _108 = 108,
        /// <summary>
        /// 未知异常
        /// </summary>
        _109 = 109
    }

    public enum StatusCode
    {
        OK = 200,
        NoContent = 204,
        BadRequest = 400,
        Unauthorized = 401,
        Forbidden = 403,
        NotFound = 404,
        RequestTimeout = 408,
        Gone = 410,
        NotImplemented = 501,
        ServiceUnavailable = 503
    }

    public enum MessageType
    {
        /// <summary>
        /// Explicitly 0, and later members follow as 1 and 2, so appending is the only change that
        /// keeps existing values.
        /// </summary>
        SCPI=0,
        Relation,
        QRCode
    }
}
