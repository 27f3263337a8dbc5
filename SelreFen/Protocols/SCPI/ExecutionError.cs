namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Execution errors (-2xx). Several names stand for one code.
    /// </summary>
    public enum ExecutionError
    {
        Execution_Error = -200,
        Execution_error = -200,
        execution_error = -200,
        CommandExecutionError = -200,
        Parameter_error = -220,
        parameter_error = -220,
        InvalidParameterReceived = -220,
        Param_Wrong_Type = -220,
        data_out_of_range = -222,
        Illegal_parameter_value = -224,
        File_name_not_found = -256
    }
}
