namespace SYLAVIO
{
    /// <summary>
    /// The filters frmLog hands to the report (frmRelatorio).
    /// </summary>
    public static class ClsParametros
    {
        /// <summary>
        /// The device ID.
        /// </summary>
        public static string idAparelho;

        /// <summary>
        /// The first and the last day, as the date pickers show them.
        /// </summary>
        public static string dataInicial;

        public static string dataFinal;

        /// <summary>
        /// "todosLogs" every log, "todos" every log of the device, "comErro" those with an error,
        /// "semErro" those without.
        /// </summary>
        public static string tipoRelatorio;
    }
}
