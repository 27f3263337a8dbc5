/*
 * Shows a read-only grid of the Log rows that ClsParametros picks, filled when the form loads. The
 * Load handler builds the query text from tipoRelatorio and binds the device id and the day range.
 * It then fills a DataTable over a connection from ClsDados and binds that table to the grid.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace SYLAVIO
{
    /// <summary>
    /// The report frmLog opens: the rows of Log that ClsParametros chooses (every log, or one
    /// device's logs between the two days, all, with an error or without).
    /// </summary>
    public class frmRelatorio : Form
    {
        private DataGridView dataGridView1;

        public frmRelatorio()
        {
            InitializeComponent();
        }

        private void frmRelatorio_Load(object sender, EventArgs e)
        {
            bool todosLogs = ClsParametros.tipoRelatorio == "todosLogs";
            string sql = "Select Codigo, ID, Desfibrilador, ECG, Bateria, Bateria2, Rede, Data from Log";
            if (!todosLogs)
            {
                sql += " Where ID = ? and Data >= ? and Data <= ?";
            }
            if (ClsParametros.tipoRelatorio == "comErro")
            {
                sql += " and (Desfibrilador > 0 or ECG = 0 or Rede = 0)";
            }
            if (ClsParametros.tipoRelatorio == "semErro")
            {
                sql += " and (Desfibrilador = 0 and ECG = 1 and Rede = 1)";
            }

            using (OleDbConnection conexao = ClsDados.getInstancia().getConexao())
            {
                try
                {
                    conexao.Open();

                    // The days run from 00:00:00 to 23:59:59, as in frmLog's filters.
                    OleDbDataAdapter dadosAd = new OleDbDataAdapter(sql + " order by Codigo", conexao);
                    if (!todosLogs)
                    {
                        // OleDb binds parameters by position, not by name, so these three must
                        // stay in the order of the ? marks: ID, then the first day, then the last.
                        dadosAd.SelectCommand.Parameters.AddWithValue("@ID", ClsParametros.idAparelho);
                        dadosAd.SelectCommand.Parameters.AddWithValue("@DataInicial", DateTime.Parse(ClsParametros.dataInicial).Date);
                        // Date drops any time part, and then 24·60·60 − 1 = 86399 seconds are
                        // added.
                        dadosAd.SelectCommand.Parameters.AddWithValue("@DataFinal", DateTime.Parse(ClsParametros.dataFinal).Date.AddSeconds(24 * 60 * 60 - 1));
                    }
                    DataTable tabela = new DataTable();
                    dadosAd.Fill(tabela);
                    dataGridView1.DataSource = tabela;
                    dataGridView1.AutoResizeColumns();
                }
                catch (OleDbException ex)
                {
                    // On a data error the grid stays unbound, and the using block still disposes
                    // the connection.
                    MessageBox.Show("Erro de acesso aos dados " + ex.Message, "Erro");
                }
            }
        }

        private void InitializeComponent()
        {
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            // 
            // frmRelatorio
            // 
            this.ClientSize = new System.Drawing.Size(639, 354);
            this.Controls.Add(this.dataGridView1);
            this.Name = "frmRelatorio";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Relatório";
            this.Load += new System.EventHandler(this.frmRelatorio_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
