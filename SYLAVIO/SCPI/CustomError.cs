/*
 * Numeric error codes as an int-backed enum, grouped into ranges by tens and hundreds: measurement
 * setup, control, file, calibration, configuration keys, updates, module connections, Bluetooth,
 * WLAN and HART. Almost every value is set explicitly and the numbering has gaps, so casting an
 * unlisted integer gives an unnamed value that Enum.IsDefined rejects.
 */
namespace SYLAVIO.SCPI
{
    public enum CustomError
    {
        /// <summary>
        /// 210 to 224 cover range, unit, mode, language, file and measurement failures.
        /// </summary>
        Count_of_ranges_out_of_range = 210,
        Is_not_qualified_temperature_unit = 211,
        Pressure_unit_is_null = 212,
        Is_not_control_mode = 213,
        Can_not_analog_mode = 214,
        Set_Range_Failed = 215,
        Existed_the_range = 216,
        Language_is_not_existed = 217,
        Execution_Error = 218,
        File_not_found = 219,
        Measure_error = 220,
        Failed_to_set_meaure_function = 221,
        Failed_to_read_measure_value = 222,
        Failed_to_zero_pressure_module = 223,
        Failed_to_clear_the_auto_zero_value = 224,
        /// <summary>
        /// 240 is the general control code and 241 to 243 are its specific failures.
        /// </summary>
        Control_error = 240,
        Failed_to_set_target_pressure = 241,
        Failed_to_set_pressure_mode = 242,
        Failed_to_configure_control_parameters = 243,
        Open_File_Failed = 251,
        /// <summary>
        /// Without an explicit value this takes the previous one plus one: 251 + 1 = 252, so a
        /// member inserted above it would renumber it.
        /// </summary>
        Data_CRC_Error,
        /// <summary>
        /// 261 is skipped, so a cast of 261 has no name.
        /// </summary>
        Calibration_error = 260,
        Invalid_calibration_secure_code = 262,
        Setion_name_not_found = 271,
        Key_name_not_found = 272,
        Not_found_the_service_pack = 293,
        The_service_pack_unavailable = 294,
        AppUpdate_not_found = 295,
        /// <summary>
        /// 300 to 306 report a module or the SD card as missing or not connected.
        /// </summary>
        Internal_module_is_not_connected = 300,
        External_moduleA_is_not_connected = 301,
        External_moduleB_is_not_connected = 302,
        Supply_module_is_not_connected = 303,
        Vacuum_module_is_not_connected = 304,
        Barometer_module_is_not_connected = 305,
        SDMemory_is_not_found = 306,
        /// <summary>
        /// 351 and 352 are Bluetooth codes; 361 to 368 are wireless network, password and BLE
        /// parameter codes.
        /// </summary>
        Open_BlueTooth_Failed = 351,
        Close_BlueTooth_Failed = 352,
        Open_WLAN_Failed = 361,
        Set_WLAN_address_mode_failed = 362,
        Set_WLAN_address_failed = 363,
        Communication_port_to_WIFI_module_is_not_open = 364,
        WLAN_is_not_connected = 365,
        Function_Not_Support = 366,
        PasswordError = 367,

        Failed_to_set_BLE_Params = 368,


        #region HART错误代码

        /// <summary>
        /// HART通讯器未初始化
        /// </summary>
        HART_NoInitialize = 371,
        /// <summary>
        /// HART支持模块未找到仪表
        /// </summary>
        HART_NoOnlineDevice = 372,
        /// <summary>
        /// HART支持模块初始化失败
        /// </summary>
        HART_Initialize_error = 373,
        /// <summary>
        /// HART通讯器未找到对应驱动
        /// </summary>
        HART_NotFoundDD = 374,
        /// <summary>
        /// HART通讯器未找到参数对象
        /// </summary>
        HART_NotFoundParam = 375,
        /// <summary>
        /// HART通讯器通讯出错
        /// </summary>
        HART_Communication_error = 376,
        /// <summary>
        /// HART通讯器不支持
        /// </summary>
        HART_Device_NotSupport = 377,


        /// <summary>
        /// 文件目录不存在
        /// </summary>
        Directory_not_exist = 378

        #endregion
    }
}
