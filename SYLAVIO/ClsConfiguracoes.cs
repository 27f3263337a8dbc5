namespace SYLAVIO
{
    /// <summary>
    /// The settings of the log and e-mail screens read from the table Configuracoes.
    /// </summary>
    public class ClsConfiguracoes
    {
        /// <summary>
        /// The language: 1 pt-BR, 2 es-ES, 3 en-US, 4 ru-RU.
        /// </summary>
        public int _Linguagem;
    }
}
