using System.Configuration;
using System.Data.OleDb;

namespace SYLAVIO
{
    /// <summary>
    /// The Access database of the log and e-mail screens (frmLog, frmEmail). The connection string is
    /// the appSetting "DadosConnectionString" of the program's config file.
    /// </summary>
    public class ClsDados
    {
        private static readonly ClsDados instancia = new ClsDados();

        private ClsDados()
        {
        }

        public static ClsDados getInstancia()
        {
            return instancia;
        }

        /// <summary>
        /// A new connection, not yet open; the caller opens and disposes it.
        /// </summary>
        public OleDbConnection getConexao()
        {
            return new OleDbConnection(ConfigurationManager.AppSettings["DadosConnectionString"]);
        }
    }
}
