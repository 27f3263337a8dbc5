/*
 * Shows the Log table of readings in a grid, filtered by device ID and date range, and turns a
 * clicked row into a localized message box. On load the form reads the language number from the
 * Configuracoes table, fills the ID list with the distinct IDs in Log, sets the thread culture to
 * pt-BR for date parsing and starts on the unfiltered list. Changes to the ID box or to either
 * date picker rerun whichever of the three device filters is checked, and each load rebinds the
 * grid, after which headers and cell text are rewritten for the language. The report button copies
 * the chosen filter into static ClsParametros fields before opening frmRelatorio, and closing the
 * form sets the thread culture to match the language.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Threading;
using System.Globalization;

namespace SYLAVIO
{
    public partial class frmLog : Form
    {
        /// <summary>
        /// Holds the language number used by this form. SetaConfiguracoes fills _Linguagem once on
        /// load, and every text switch, cell formatter and the culture switch read it.
        /// AlteraLinguagem maps 1 to 4 to pt-BR, es-ES, en-US and ru-RU; any other value leaves the
        /// designer's Portuguese texts in place and skips every language-specific branch.
        /// </summary>
        private ClsConfiguracoes configuracoes = new ClsConfiguracoes();

        /// <summary>
        /// InitializeComponent wires every event handler below; no data is loaded until Load fires.
        /// </summary>
        public frmLog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing raises FormClosed, whose handler resets the thread culture.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }


        /// <summary>
        /// The order of steps matters. The language must be known before the pickers are filled and
        /// the texts are switched, the ID list must exist before an item is selected, and the
        /// culture must be pt-BR before any handler parses picker text.
        /// </summary>
        private void frmLog_Load(object sender, EventArgs e)
        {
            // Reads _Linguagem first, because the picker branch just below and the text switch at
            // the end both depend on it.
            SetaConfiguracoes();

            // Language 3 sets the pickers' date itself, as month-first text would be read day-first
            // under the pt-BR culture set below; every other value writes dd/MM/yyyy. The text has
            // to match how the picker and the later DateTime.Parse read it, so a change here must
            // agree with the culture set below.
            if (configuracoes._Linguagem == 3)
            {
                dataInicial.Value = System.DateTime.Today;
                dataFinal.Value = System.DateTime.Today;
            }
            else
            {
                dataInicial.Text = System.DateTime.Now.ToString("dd/MM/yyyy");
                dataFinal.Text = System.DateTime.Now.ToString("dd/MM/yyyy");
            }
            CarregaComboID();


            // From here on, DateTime.Parse in the filter handlers reads picker text as a pt-BR
            // day-first date; for example, text 05/03 is read as day 5 of month 3.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("pt-BR");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-BR");

            // Selecting the first ID changes the box text and raises comboID_TextChanged. No radio
            // button is checked yet, so no query runs. With an empty Log table the list stays
            // empty and the box text stays blank, which makes the three device filters return
            // without querying.
            if (comboID.Items.Count > 0)
            {
                comboID.SelectedIndex = 0;
            }

            // Setting Checked raises rdbTodosEquipamentos_CheckedChanged through the designer
            // wiring only when the value actually changes. The explicit call that follows makes
            // sure the full list loads even if the button was already checked and no event fired.
            rdbTodosEquipamentos.Checked = true;
            rdbTodosEquipamentos_CheckedChanged(sender, e);

            // Language 1 has no case, so the designer's Portuguese texts stay. Cases 2 to 4
            // overwrite every visible label, including the form title, so a control added to the
            // form needs a line in each case to be translated.
            switch (configuracoes._Linguagem)
            {

                case 2:
                    {
                        rdbTodosEquipamentos.Text = "Ver todos los registros";
                        rdbTodos.Text = "Ver todos los registros del equipo";
                        rdbComErro.Text = "Ver registro con error del equipo";
                        rdbSemErro.Text = "Ver registro sin error del equipo";
                        lblDE.Text = "Desde:";
                        lblAte.Text = "Hasta:";
                        lblEquipamento.Text = "Equipo:";
                        btnRelatorio.Text = "Informe";
                        groupBox1.Text = "Filtros";
                        Text = "Log de lectura del equipo";
                        break;
                    }
                case 3:
                    {
                        rdbTodosEquipamentos.Text = "Show all logs";
                        rdbTodos.Text = "Show logs from device";
                        rdbComErro.Text = "Show error logs from device";
                        rdbSemErro.Text = "Show no error logs from device";
                        lblDE.Text = "From:";
                        lblAte.Text = "To:";
                        lblEquipamento.Text = "Device:";
                        btnRelatorio.Text = "Report";
                        groupBox1.Text = "Filters";
                        Text = "Log equipment readings";
                        break;
                    }
                case 4:
                    {
                        rdbTodosEquipamentos.Text = "Показать все журналы";
                        rdbTodos.Text = "Показать все журналы прибора";
                        rdbComErro.Text = "Показать журнал ошибок прибора";
                        rdbSemErro.Text = "Показать журнал без ошибок прибора";
                        lblDE.Text = "OT:";
                        lblAte.Text = "До:";
                        lblEquipamento.Text = "прибора:";
                        btnRelatorio.Text = "отчет";
                        groupBox1.Text = "Фильтры";
                        Text = "журнал Вход оборудование чтения";
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads every row of Configuracoes and keeps the Linguagem value of the last row. With
        /// several rows only the final one counts, and with none _Linguagem keeps its initial
        /// value. Only OleDbException is caught, so a Linguagem value that int.Parse cannot read
        /// throws FormatException out of Load.
        /// </summary>
        private void SetaConfiguracoes()
        {

            // Each database method takes its connection from ClsDados inside a using block and
            // closes it in finally, so no connection is left open between calls.
            using (OleDbConnection conexao = ClsDados.getInstancia().getConexao())
            {
                try
                {
                    conexao.Open();
                    DataSet dados = new DataSet();

                    OleDbDataAdapter dadosAd = new OleDbDataAdapter("Select * from Configuracoes", conexao);
                    dadosAd.Fill(dados);
                    DataTable tabela = dados.Tables[0];
                    foreach (DataRow linha in tabela.Rows)
                    {
                        configuracoes._Linguagem = int.Parse(linha["Linguagem"].ToString());
                    }
                }

                catch (OleDbException ex)
                {
                    MessageBox.Show(ex.Message, "Fail");
                }

                finally
                {
                    conexao.Close();
                }
            }
        }

        /// <summary>
        /// Resets the wait cursor that btnRelatorio_Click sets, once focus comes back to this form.
        /// </summary>
        private void frmLog_Activated(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Loads the selected device's readings over the picker range, with no error filter. It
        /// returns at once on a blank ID. It queries only when this is the sole checked option, so
        /// the CheckedChanged raised for a button being unchecked does nothing. The ID and date
        /// handlers call it directly while it is checked.
        /// </summary>
        private void rdbTodos_CheckedChanged(object sender, EventArgs e)
        {

            if (comboID.Text == "")
            {
                return;
            }

            if (rdbTodos.Checked && !rdbComErro.Checked && !rdbSemErro.Checked && !rdbTodosEquipamentos.Checked)
            {

                using (OleDbConnection conexao = ClsDados.getInstancia().getConexao())
                {
                    try
                    {
                        conexao.Open();

                        // The date bounds are spliced into the SQL text between # delimiters in
                        // yyyy-MM-dd form, while only the ID goes in as a positional ? parameter.
                        // DateTime.Parse reads the picker text using the current culture, which
                        // frmLog_Load sets to pt-BR after filling the pickers, so picker text must
                        // stay parseable as a pt-BR date. The window runs from 00:00:00 to 23:59:59,
                        // so every reading of the chosen days is in it.
                        OleDbDataAdapter dadosAd = new OleDbDataAdapter(@"Select Codigo, ID, Desfibrilador, ECG, Bateria, Bateria2, Rede, Data from Log Where ID = ? and Data >= #" + DateTime.Parse(dataInicial.Text).ToString("yyyy-MM-dd") + " 00:00:00# and Data <= #" + DateTime.Parse(dataFinal.Text).ToString("yyyy-MM-dd") + " 23:59:59# order by Codigo", conexao);
                        // OleDb matches ? placeholders by position, not by the @ID name. If
                        // another ? is added to the SQL, its parameter must be added in the same
                        // order.
                        dadosAd.SelectCommand.Parameters.AddWithValue("@ID", comboID.Text);
                        // A new DataTable is filled on each run, so rows from an earlier filter
                        // never mix with the new result.
                        DataTable tabela = new DataTable();
                        dadosAd.Fill(tabela);
                        // Binding a new table regenerates the grid columns from the SELECT list,
                        // which is why the header texts are applied again after every load.
                        dataGridView1.DataSource = tabela;

                        dataGridView1.AutoResizeColumns();

                        // The headers come back as the SQL column names on each rebind; this call
                        // rewrites them for languages 2 to 4.
                        formataCabecalhoGridView();
                        
                    }
                    catch (OleDbException ex)
                    {
                        // Only OleDbException is caught. Picker text that DateTime.Parse cannot
                        // read throws FormatException past this handler. A failed query leaves the
                        // grid bound to its previous result, because DataSource is set only after
                        // Fill succeeds.
                        MessageBox.Show("Erro de acesso aos dados " + ex.Message, "Erro");
                    }
                    finally
                    {
                        conexao.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as rdbTodos_CheckedChanged, but keeps only rows with a fault: Desfibrilador
        /// above 0, ECG of 0 or Rede of 0. The ID test comes after the date bounds here, which does
        /// not affect the single positional parameter.
        /// </summary>
        private void rdbComErro_CheckedChanged(object sender, EventArgs e)
        {

            if (comboID.Text == "")
            {
                return;
            }
            
            if (rdbComErro.Checked && !rdbTodos.Checked && !rdbSemErro.Checked && !rdbTodosEquipamentos.Checked)
            {

                using (OleDbConnection conexao = ClsDados.getInstancia().getConexao())
                {
                    try
                    {
                        conexao.Open();

                        // A row matches when any one of the three conditions holds; for example,
                        // Desfibrilador 0, ECG 1, Rede 0 is listed because Rede is 0. This filter
                        // and the one in rdbSemErro_CheckedChanged are not exact complements: a
                        // row with ECG 100, Desfibrilador 0 and Rede 1 matches neither.
                        OleDbDataAdapter dadosAd = new OleDbDataAdapter(@"Select Codigo, ID, Desfibrilador, ECG, Bateria, Bateria2, Rede, Data from Log where Data >= #" + DateTime.Parse(dataInicial.Text).ToString("yyyy-MM-dd") + " 00:00:00# and Data <= #" + DateTime.Parse(dataFinal.Text).ToString("yyyy-MM-dd") + " 23:59:59# and (Desfibrilador > 0 or ECG = 0 or Rede = 0) and ID = ? order by Codigo", conexao);
                        dadosAd.SelectCommand.Parameters.AddWithValue("@ID", comboID.Text);
                        DataTable tabela = new DataTable();
                        dadosAd.Fill(tabela);
                        dataGridView1.DataSource = tabela;



                        dataGridView1.AutoResizeColumns();

                        formataCabecalhoGridView();
                    }
                    catch (OleDbException ex)
                    {
                        MessageBox.Show("Erro de acesso aos dados " + ex.Message, "Erro");
                    }
                    finally
                    {
                        conexao.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow again, but keeps only rows where all three values are the healthy ones:
        /// Desfibrilador 0, ECG 1 and Rede 1.
        /// </summary>
        private void rdbSemErro_CheckedChanged(object sender, EventArgs e)
        {

            if (comboID.Text == "")
            {
                return;
            }
            
            if (rdbSemErro.Checked && !rdbTodos.Checked && !rdbComErro.Checked && !rdbTodosEquipamentos.Checked)
            {

                using (OleDbConnection conexao = ClsDados.getInstancia().getConexao())
                {
                    try
                    {
                        conexao.Open();

                        // Every condition must hold, so a row with Desfibrilador 100, which
                        // CellFormatting shows as NOT, is left out even when ECG and Rede are 1.
                        OleDbDataAdapter dadosAd = new OleDbDataAdapter(@"Select Codigo, ID, Desfibrilador, ECG, Bateria, Bateria2, Rede, Data from Log where Data >= #" + DateTime.Parse(dataInicial.Text).ToString("yyyy-MM-dd") + " 00:00:00# and Data <= #" + DateTime.Parse(dataFinal.Text).ToString("yyyy-MM-dd") + " 23:59:59# and  (Desfibrilador = 0 and ECG = 1 and Rede = 1) and ID = ? order by Codigo", conexao);
                        dadosAd.SelectCommand.Parameters.AddWithValue("@ID", comboID.Text);
                        DataTable tabela = new DataTable();
                        dadosAd.Fill(tabela);
                        dataGridView1.DataSource = tabela;



                        dataGridView1.AutoResizeColumns();

                        formataCabecalhoGridView();
                    }
                    catch (OleDbException ex)
                    {
                        MessageBox.Show("Erro de acesso aos dados " + ex.Message, "Erro");
                    }
                    finally
                    {
                        conexao.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Hands the current filter to frmRelatorio through static ClsParametros fields, then opens
        /// that form. The dates are passed as the pickers' text, not as DateTime values.
        /// </summary>
        private void btnRelatorio_Click(object sender, EventArgs e)
        {
            // Switches the thread culture from the pt-BR set in Load to the language culture
            // before the report opens. It stays that way until the form closes, so later
            // DateTime.Parse calls in the filter handlers read picker text with this culture, not
            // pt-BR.
            AlteraLinguagem();

              ClsParametros.idAparelho = comboID.Text;

            ClsParametros.dataInicial = dataInicial.Text;
            ClsParametros.dataFinal = dataFinal.Text;
            // All four radio buttons share one group box, so at most one is checked and at most
            // one of these ifs assigns. If none is checked, tipoRelatorio keeps whatever value it
            // held before.
            if (rdbTodos.Checked)
            {
                  ClsParametros.tipoRelatorio = "todos";
            }
            if (rdbComErro.Checked)
            {
                  ClsParametros.tipoRelatorio = "comErro";
            }
            if (rdbSemErro.Checked)
            {
                  ClsParametros.tipoRelatorio = "semErro";
            }
            if (rdbTodosEquipamentos.Checked)
            {
                  ClsParametros.tipoRelatorio = "todosLogs";
            }

            Cursor.Current = Cursors.WaitCursor;
            // Show opens the report without blocking, so this form stays usable and each click
            // opens another report window.
            frmRelatorio frmRelatorio = new frmRelatorio();
            frmRelatorio.Show();
        }

        /// <summary>
        /// Fills comboID with each distinct ID in Log, in descending order as the database sorts
        /// that column. Items are appended, not replaced; Load is the only caller.
        /// </summary>
        private void CarregaComboID()
        {

            using(OleDbConnection conexao = ClsDados.getInstancia().getConexao())
            {
                try
                {
                    conexao.Open();

                    DataSet dados = new DataSet();

                    OleDbDataAdapter dadosAd = new OleDbDataAdapter("Select distinct(ID) from Log order by ID Desc ", conexao);
                    dadosAd.Fill(dados);
                    DataTable tabela = dados.Tables[0];
                    foreach (DataRow linha in tabela.Rows)
                    {
                        // ToString turns each ID into text, so the box and the @ID parameter built
                        // from it always carry strings.
                        comboID.Items.Add(linha["ID"].ToString());
                    }
                }
                catch (OleDbException ex)
                {
                    MessageBox.Show("Erro de acesso aos dados " + ex.Message, "Erro");
                }
                finally
                {
                    conexao.Close();
                }
            }
        }
        

        /// <summary>
        /// Rewrites cell text at display time only. The bound DataTable keeps the raw numbers, and
        /// dataGridView1_CellClick still reads the raw Codigo from column 0.
        /// </summary>
        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {

            // Null and DBNull cells are left as they are; DBNull.ToString() returns an empty
            // string, so this test catches both.
            if (e.Value == null || IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }
             
            // Column indexes follow the SELECT order Codigo, ID, Desfibrilador, ECG, Bateria,
            // Bateria2, Rede, Data used by every query here: 2 is Desfibrilador, 3 ECG, 4 Bateria,
            // 5 Bateria2 and 6 Rede. Reordering the SELECT lists would shift these cases.
            switch (e.ColumnIndex)
            {
                // For Desfibrilador, 0 is the healthy value, unlike ECG and Rede where it is 1.
                // The value 100 gets its own label, and any other value is shown as an error.
                case 2:
                    if (configuracoes._Linguagem == 1)
                    {
                        // e.Value.Equals(0) compares the boxed cell value with a boxed Int32, so
                        // it is true only when the column arrives as Int32. A value of another
                        // numeric type, such as Int16 or Decimal, never matches and falls through
                        // to the error text.
                        if (e.Value.Equals(0))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "NOT"; }
                        else
                        { e.Value = "Erro"; }

                    }

                    // The language checks are separate ifs rather than else-ifs, which works
                    // because _Linguagem holds a single value. With a value outside 1 to 4, the
                    // raw number stays in the cell.
                    if (configuracoes._Linguagem == 2)
                    {
                        if (e.Value.Equals(0))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "NO"; }
                        else
                        { e.Value = "Error"; }

                    }

                    if (configuracoes._Linguagem == 3)
                    {
                        if (e.Value.Equals(0))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "NOT"; }
                        else
                        { e.Value = "Error"; }

                    }

                    if (configuracoes._Linguagem == 4)
                    {
                        if (e.Value.Equals(0))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "не"; }
                        else
                        { e.Value = "ошибка"; }

                    }

                    break;
                // ECG uses 1 as the healthy value: 1 shows OK, 100 shows NOT, and 0 shows Erro in
                // language 1.
                case 3:

                    if (configuracoes._Linguagem == 1)
                    {
                        if (e.Value.Equals(1))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "NOT"; }
                        else
                        { e.Value = "Erro"; }

                    }

                    if (configuracoes._Linguagem == 2)
                    {
                        if (e.Value.Equals(1))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "NO"; }
                        else
                        { e.Value = "Error"; }

                    }
                    if (configuracoes._Linguagem == 3)
                    {
                        if (e.Value.Equals(1))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "NOT"; }
                        else
                        { e.Value = "Error"; }

                    }

                    if (configuracoes._Linguagem == 4)
                    {
                        if (e.Value.Equals(1))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "не"; }
                        else
                        { e.Value = "ошибка"; }

                    }

                    break;
                // Bateria is shown as a percentage with no check; for example, 87 becomes 87 %.
                case 4:
                    e.Value = e.Value + " %";
                    break;
                // A Bateria2 of -1 shows as blank, the same value BuscaLogPorCodigo uses to leave
                // the second battery out. Any other value gets the percent sign.
                case 5:
                    if (e.Value.Equals(-1))
                    { e.Value = " "; }
                    else
                    {
                        e.Value = e.Value + " %";
                    }
                    break;
                // Rede follows the ECG pattern, except that a value other than 1 or 100 is shown
                // as a warning text instead of an error.
                case 6:

                    if (configuracoes._Linguagem == 1)
                    {
                        if (e.Value.Equals(1))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "NOT"; }
                        else
                        { e.Value = "Atenção"; }

                    }

                    if (configuracoes._Linguagem == 2)
                    {
                        if (e.Value.Equals(1))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "NO"; }
                        else
                        { e.Value = "Aviso"; }

                    }
                    if (configuracoes._Linguagem == 3)
                    {
                        if (e.Value.Equals(1))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "NOT"; }
                        else
                        { e.Value = "Heads up"; }

                    }

                    if (configuracoes._Linguagem == 4)
                    {
                        if (e.Value.Equals(1))
                        { e.Value = "OK"; }
                        else if (e.Value.Equals(100))
                        { e.Value = "не"; }
                        else
                        { e.Value = "Внимание"; }

                    }

                    break;
            default:
                    break;
            }
        }

        /// <summary>
        /// Reruns whichever device filter is checked, so the grid follows the typed or selected ID.
        /// The all-logs option ignores the ID and is not rerun. The event fires on every text
        /// change, so typing an ID runs one query per keystroke.
        /// </summary>
        private void comboID_TextChanged(object sender, EventArgs e)
        {
            if (rdbTodos.Checked)
            {
                rdbTodos_CheckedChanged(sender, e);
            }
            if (rdbComErro.Checked)
            {
                rdbComErro_CheckedChanged(sender, e);
            }
            if (rdbSemErro.Checked)
            {
                rdbSemErro_CheckedChanged(sender, e);
            }
        }

        /// <summary>
        /// Rejects a start date after the end date with a message and returns, leaving the grid as
        /// it was. Otherwise it reruns the checked device filter. The all-logs option has no date
        /// bounds and is not rerun.
        /// </summary>
        private void dataInicial_ValueChanged(object sender, EventArgs e)
        {
            // This comparison uses the full Value, time of day included, while the queries use
            // only the date part of each picker's text.
            if (dataInicial.Value > dataFinal.Value)
            {
                    MessageBox.Show("A data inicial não pode ser maior que a data final", "Atenção");            
                    return;
            }

            if (rdbTodos.Checked)
            {
                rdbTodos_CheckedChanged(sender, e);
            }
            if (rdbComErro.Checked)
            {
                rdbComErro_CheckedChanged(sender, e);
            }
            if (rdbSemErro.Checked)
            {
                rdbSemErro_CheckedChanged(sender, e);
            }
        }

        /// <summary>
        /// Mirror of dataInicial_ValueChanged for the end picker, with the same rules and the same
        /// skipped all-logs option.
        /// </summary>
        private void dataFinal_ValueChanged(object sender, EventArgs e)
        {
            if (dataFinal.Value < dataInicial.Value)
            {
                    MessageBox.Show("A data final não pode ser menor que a data inicial", "Atenção");            
                return;
            }

            if (rdbTodos.Checked)
            {
                rdbTodos_CheckedChanged(sender, e);

            }
            if (rdbComErro.Checked)
            {
                rdbComErro_CheckedChanged(sender, e);
                
            }
            if (rdbSemErro.Checked)
            {
                rdbSemErro_CheckedChanged(sender, e);
                
            }
        }

        /// <summary>
        /// Returns true for null or a zero-length string, the same result as string.IsNullOrEmpty;
        /// only CellFormatting calls it here.
        /// </summary>
        public static bool IsNullOrEmpty(String value)
        {
            return (value == null || value.Length == 0);
        }

        /// <summary>
        /// Loads every row of Log with no ID or date filter, ordered by Codigo. Unlike the three
        /// device filters, it runs even with a blank ID. The ID and date handlers do not call it,
        /// so this list does not change when those controls change.
        /// </summary>
        private void rdbTodosEquipamentos_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbTodosEquipamentos.Checked && !rdbTodos.Checked && !rdbComErro.Checked && !rdbSemErro.Checked)
            {

                using (OleDbConnection conexao = ClsDados.getInstancia().getConexao())
                {
                    try
                    {
                        conexao.Open();

                        OleDbDataAdapter dadosAd = new OleDbDataAdapter(@"Select Codigo, ID, Desfibrilador, ECG, Bateria, Bateria2, Rede, Data from Log order by Codigo", conexao);
                        DataTable tabela = new DataTable();
                        dadosAd.Fill(tabela);
                        dataGridView1.DataSource = tabela;


                        dataGridView1.AutoResizeColumns();
                        
                        formataCabecalhoGridView();

                    }
                    catch (OleDbException ex)
                    {
                        MessageBox.Show("Erro de acesso aos dados " + ex.Message, "Erro");
                    }
                    finally
                    {
                        conexao.Close();
                    }
                }
            }

        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The code is read from the clicked row. Clicking a header or the empty new row gives a
            // blank code, which is skipped.
            String sCodigo = e.RowIndex < 0 ? "" : Convert.ToString(dataGridView1.Rows[e.RowIndex].Cells[0].Value);

            if (sCodigo != "")
            {
                // The code is passed on as text, and BuscaLogPorCodigo parses it back to an
                // integer.
                BuscaLogPorCodigo(sCodigo);
            }
        }


        /// <summary>
        /// Reads one Log row again by Codigo and shows its fields in a localized message box. The
        /// code goes through int.Parse before it is spliced into the SQL, so only a number reaches
        /// the query text. A code that int.Parse cannot read throws FormatException, which the
        /// OleDbException catch does not handle.
        /// </summary>
        private void BuscaLogPorCodigo(String sCodigo)
        {

            using (OleDbConnection conexao = ClsDados.getInstancia().getConexao())
            {
                try
                {
                    conexao.Open();
                    String mensagem;

                    DataSet dados = new DataSet();

                    OleDbDataAdapter dadosAd = new OleDbDataAdapter(@"Select Codigo, ID, Desfibrilador, ECG, Bateria, Bateria2, Rede, Data from Log Where Codigo = " + int.Parse(sCodigo), conexao);
                    dadosAd.Fill(dados);
                    DataTable tabela = dados.Tables[0];

                    // Each matching row builds and shows its own box; if no row matches, nothing
                    // is shown.
                    foreach (DataRow linha in tabela.Rows)
                    {
                        string sID = linha["ID"].ToString();
                        string sDesfibrilador = linha["Desfibrilador"].ToString();
                        string sECG = linha["ECG"].ToString();
                        string sBateria = linha["Bateria"].ToString();
                        string sBateria2 = linha["Bateria2"].ToString();
                        string sRede = linha["Rede"].ToString();
                        string sData = linha["Data"].ToString();


                        // The message is built in a fixed order: ID, defibrillator status, ECG,
                        // mains, battery, second battery and date. Each part after the ID is
                        // appended only in the branch for the current language, so with a value
                        // outside 1 to 4 the text holds just the ID line and no box is shown.
                        mensagem = "-ID: " + sID + "\n\n";

                        // An empty Desfibrilador column makes int.Parse throw FormatException.
                        // Values 0 to 6 each append one status line. Any other value except 100
                        // appends nothing, and the message goes on to the ECG part.
                        switch (int.Parse(sDesfibrilador))
                        {
                            case 0:
                                if (configuracoes._Linguagem == 1)
                                {
                                    mensagem += "-Desfibrilador: Módulo Desfibrilador Ok.\n\n";
                                }
                                if (configuracoes._Linguagem == 2)
                                {
                                    mensagem += "-Desfibrilador: Módulo Desfibrilador Ok.\n\n";
                                }
                                if (configuracoes._Linguagem == 3)
                                {
                                    mensagem += "-Desfibrillator: Desfibrillator Module Ok.\n\n";
                                }
                                if (configuracoes._Linguagem == 4)
                                {
                                    mensagem += "-дефибрилляции: Модуль дефибрилляции ОК.\n\n";
                                }
                                break;
                            case 1:
                                if (configuracoes._Linguagem == 1)
                                {
                                    mensagem += "-Desfibrilador: Falha na Comunicação com o Módulo Desfibrilador. Contate a assistência técnica.\n\n";
                                }
                                if (configuracoes._Linguagem == 2)
                                {
                                    mensagem += "-Desfibrilador: Problemas de comunicación con el módulo desfibrilador. Llame al servicio técnico.\n\n";
                                }
                                if (configuracoes._Linguagem == 3)
                                {
                                    mensagem += "-Defibrillator: Failure to Communicate with Defibrillator Module. Call for service.\n\n";
                                }
                                if (configuracoes._Linguagem == 4)
                                {
                                    mensagem += "-дефибрилляции: Ошибка связи с модулем дефибрилляции. Свяжитесь со службой технической поддержки.\n\n";
                                }
                                break;
                            case 2:
                                if (configuracoes._Linguagem == 1)
                                {
                                    mensagem += "-Desfibrilador: Falha na Desfibrilação. Contate a assistência técnica.\n\n";
                                }
                                if (configuracoes._Linguagem == 2)
                                {
                                    mensagem += "-Desfibrilador: Error desfibrilación. Llame al servicio técnico.\n\n";
                                }
                                if (configuracoes._Linguagem == 3)
                                {
                                    mensagem += "-Defibrillator: Failed Defibrillation. Call for service.\n\n";
                                }
                                if (configuracoes._Linguagem == 4)
                                {
                                    mensagem += "-дефибрилляции: Ошибка при дефибрилляции. Свяжитесь со службой технической поддержки.\n\n";
                                }
                                break;
                            case 3:
                                if (configuracoes._Linguagem == 1)
                                {
                                    mensagem += "-Desfibrilador: Falha no Carregamento do Choque. Contate a assistência técnica.\n\n";
                                }
                                if (configuracoes._Linguagem == 2)
                                {
                                    mensagem += "-Desfibrilador: Choque Error de carga. Llame al servicio técnico.\n\n";
                                }
                                if (configuracoes._Linguagem == 3)
                                {
                                    mensagem += "-Defibrillator: Failure Load Shock. Call for service.\n\n";
                                }
                                if (configuracoes._Linguagem == 4)
                                {
                                    mensagem += "-дефибрилляции: Сбой при наборе заряда. Свяжитесь со службой технической поддержки.\n\n";
                                }
                                break;
                            case 4:
                                if (configuracoes._Linguagem == 1)
                                {
                                    mensagem += "-Desfibrilador: Verifique se as pás estão desconectadas, fora do suporte ou com mau contato. Se não for o caso, contate a assistência técnica.\n\n";
                                }
                                if (configuracoes._Linguagem == 2)
                                {
                                    mensagem += "-Desfibrilador: Asegúrese de que las cuchillas estén desconectados de la titular o un mal contacto. Si no es el caso, póngase en contacto con el centro de servicio.\n\n";
                                }
                                if (configuracoes._Linguagem == 3)
                                {
                                    mensagem += "-Defibrillator: Make sure the blades are disconnected from the holder or poor contact. If not the case, contact the service center.\n\n";
                                }
                                if (configuracoes._Linguagem == 4)
                                {
                                    mensagem += "-дефибрилляции: Сбой: Проверьте, подсоединены ли электроды, находятся ли они на подставке, а также, нет ли плохого контакта.\n\n";
                                }
                                break;
                            case 5:
                                if (configuracoes._Linguagem == 1)
                                {
                                    mensagem += "-Desfibrilador: Não foi realizado o teste de desfibrilação pois o equipamento está conectado ao PC via USB (Desconecte o cabo USB e refaça o teste).\n\n";
                                }
                                if (configuracoes._Linguagem == 2)
                                {
                                    mensagem += "-Desfibrilador: ¿No es la prueba de desfibrilación se realizó debido a que el dispositivo está conectado a la PC a través de USB (Desconecte el cable USB y vuelva a probar).\n\n";
                                }
                                if (configuracoes._Linguagem == 3)
                                {
                                    mensagem += "-Defibrillator: Not the defibrillation test was performed because the device is connected to the PC via USB (Unplug the USB cable and retest).\n\n";
                                }
                                if (configuracoes._Linguagem == 4)
                                {
                                    mensagem += "-дефибрилляции: Проверка дефибрилляции не выполнена, так как прибор подключен к ПК через USB (Отключите кабель USB и проведите повторную проверку).\n\n";
                                }
                                break;
                            case 6:
                                if (configuracoes._Linguagem == 1)
                                {
                                    mensagem += "-Desfibrilador: O teste de desfibrilação não foi realizado pois a carga da bateria está abaixo de 5%, e a rede elétrica está desconectada.\n\n";
                                }
                                if (configuracoes._Linguagem == 2)
                                {
                                    mensagem += "-Desfibrilador: O teste de desfibrilação não foi realizado pois a carga da bateria está abaixo de 5%, e a rede elétrica está desconectada.\n\n";
                                }
                                if (configuracoes._Linguagem == 3)
                                {
                                    mensagem += "-Desfibrilador: O teste de desfibrilação não foi realizado pois a carga da bateria está abaixo de 5%, e a rede elétrica está desconectada.\n\n";
                                }
                                if (configuracoes._Linguagem == 4)
                                {
                                    mensagem += "-дефибрилляции: Проверка дефибрилляции не выполнена, так как уровень зарядки батареи ниже 5% и электрическая сеть отключена.\n\n";
                                }
                                break;
                            // Case 100 replaces the whole message with the ID and the current
                            // clock time, not the row's Data, shows it and returns. The ECG, mains
                            // and battery lines are never built, and any further rows are not
                            // shown.
                            case 100:
                                if (configuracoes._Linguagem == 1)
                                {
                                    mensagem = "ID: " + sID + "\n\nErro: Aparelho a mais de 24 hs sem se comunicar com a central.\n\nData: " + System.DateTime.Now.ToString();
                                }
                                if (configuracoes._Linguagem == 2)
                                {
                                    mensagem = "ID: " + sID + "\n\nErro: Aparelho a mais de 24 hs sem se comunicar com a central.\n\nData: " + System.DateTime.Now.ToString();
                                }
                                if (configuracoes._Linguagem == 3)
                                {
                                    mensagem = "ID: " + sID + "\n\nError: El dispositivo está a más de 24 horas sin comunicarse con la central.\n\nData: " + System.DateTime.Now.ToString();
                                }
                                if (configuracoes._Linguagem == 4)
                                {
                                    mensagem = "ID: " + sID + "\n\nОшибка: Устройство для более 24 часов без общения с панели.\n\nData: " + System.DateTime.Now.ToString();
                                }
                                    

                                if (configuracoes._Linguagem == 1)
                                {
                                    MessageBox.Show(mensagem, "Detalhes do Log");
                                }
                                if (configuracoes._Linguagem == 2)
                                {
                                    MessageBox.Show(mensagem, "Detalles de los registros");
                                }
                                if (configuracoes._Linguagem == 3)
                                {
                                    MessageBox.Show(mensagem, "Log Details");
                                }
                                if (configuracoes._Linguagem == 4)
                                {
                                    MessageBox.Show(mensagem, "Подробности Войти");
                                }
                                return;
                            default:
                                break;
                        }

                        // Only 1 counts as healthy; 0, 100 or any other number gives the failure
                        // text. For example, ECG 0 appends the line telling the user to call for
                        // service.
                        if (int.Parse(sECG) == 1)
                        {
                            if (configuracoes._Linguagem == 1)
                            {
                                mensagem += "-ECG: Comunicação com a placa ECG ok.\n\n";
                            }
                            if (configuracoes._Linguagem == 2)
                            {
                                mensagem += "-ECG: La comunicación con la placa de ECG ok.\n\n";
                            }
                            if (configuracoes._Linguagem == 3)
                            {
                                mensagem += "-ECG: Communication with the ECG board ok.\n\n";
                            }
                            if (configuracoes._Linguagem == 4)
                            {
                                mensagem += "-ECG: Связь с платой ЭКГ ОК.\n\n";
                            }
                        }
                        else
                        {
                            if (configuracoes._Linguagem == 1)
                            {
                                mensagem += "-ECG: Falha na comunicação com a placa ECG. Contate a assistência técnica.\n\n";
                            }
                            if (configuracoes._Linguagem == 2)
                            {
                                mensagem += "-ECG: Fallo de comunicación con el tablero de ECG. Llame al servicio técnico.\n\n";
                            }
                            if (configuracoes._Linguagem == 3)
                            {
                                mensagem += "-ECG: Communication failure with ECG board. Call for service.\n\n";
                            }
                            if (configuracoes._Linguagem == 4)
                            {
                                mensagem += "-ЭКГ: Ошибка связи с платой ЭКГ. Свяжитесь со службой технической поддержки.\n\n";
                            }

                        }

                        // Rede follows the same rule as ECG: only 1 reads as connected, and any
                        // other value reads as disconnected.
                        if (int.Parse(sRede) == 1)
                        {
                            if (configuracoes._Linguagem == 1)
                            {
                                mensagem += "-Rede Elétrica Conectada.\n\n";
                            }
                            if (configuracoes._Linguagem == 2)
                            {
                                mensagem += "-Conectado a la red elétrica.\n\n";
                            }
                            if (configuracoes._Linguagem == 3)
                            {
                                mensagem += "-Mains Connected.\n\n";
                            }
                            if (configuracoes._Linguagem == 4)
                            {
                                mensagem += "-Электрическая сеть подключена.\n\n";
                            }
                        }
                        else
                        {
                            if (configuracoes._Linguagem == 1)
                            {
                                mensagem += "-Rede Elétrica Desconectada\n\n";
                            }
                            if (configuracoes._Linguagem == 2)
                            {
                                mensagem += "-Red Eléctrica Desconectado\n\n";
                            }
                            if (configuracoes._Linguagem == 3)
                            {
                                mensagem += "-Rede Elétrica Desconectada\n\n";
                            }
                            if (configuracoes._Linguagem == 4)
                            {
                                mensagem += "-Электрическая сеть отключена\n\n";
                            }
                        }

                        // Bateria is printed as stored, followed by a percent sign; for example,
                        // 42 gives a battery line ending in 42 %.
                        if (configuracoes._Linguagem == 1)
                        {
                            mensagem += "-Bateria: " + sBateria + " %\n\n";
                        }
                        if (configuracoes._Linguagem == 2)
                        {
                            mensagem += "-Batería: " + sBateria + " %\n\n";
                        }
                        if (configuracoes._Linguagem == 3)
                        {
                            mensagem += "-Battery: " + sBateria + " %\n\n";
                        }
                        if (configuracoes._Linguagem == 4)
                        {
                            mensagem += "-батарея: " + sBateria + " %\n\n";
                        }
                        // A second battery value of -1 leaves its line out, matching the blank
                        // that CellFormatting shows. Convert.ToInt32 throws FormatException on an
                        // empty column.
                        if (System.Convert.ToInt32(sBateria2) != -1)
                        {
                            if (configuracoes._Linguagem == 1)
                            {
                                mensagem += "-Bateria2: " + sBateria2 + " %\n\n";
                            }
                            if (configuracoes._Linguagem == 2)
                            {
                                mensagem += "-Batería2: " + sBateria2 + " %\n\n";
                            }
                            if (configuracoes._Linguagem == 3)
                            {
                                mensagem += "-Battery2: " + sBateria2 + " %\n\n";
                            }
                            if (configuracoes._Linguagem == 4)
                            {
                                mensagem += "-батарея2: " + sBateria2 + " %\n\n";
                            }
                        }

                        // sData is the Data column passed through ToString, so its format follows
                        // the thread culture in force when the row is clicked.
                        if (configuracoes._Linguagem == 1)
                        {
                            mensagem += "-Data: " + sData;
                        }
                        if (configuracoes._Linguagem == 2)
                        {
                            mensagem += "-Data: " + sData;
                        }
                        if (configuracoes._Linguagem == 3)
                        {
                            mensagem += "-Date: " + sData;
                        }
                        if (configuracoes._Linguagem == 4)
                        {
                            mensagem += "-дата: " + sData;
                        }

                        // Each row's box is modal, so if several rows match, their boxes appear
                        // one after another.
                        if (configuracoes._Linguagem == 1)
                        {
                            MessageBox.Show(mensagem, "Detalhes do Log");
                        }
                        if (configuracoes._Linguagem == 2)
                        {
                            MessageBox.Show(mensagem, "Detalles de los registros");
                        }
                        if (configuracoes._Linguagem == 3)
                        {
                            MessageBox.Show(mensagem, "Log Details");
                        }
                        if (configuracoes._Linguagem == 4)
                        {
                            MessageBox.Show(mensagem, "Подробности Войти");
                        }
                    }
                }
                catch (OleDbException ex)
                {
                    // Unlike the other handlers, this catch localizes the error text for each
                    // language. With a value outside 1 to 4, the error produces no message at all.
                    if (configuracoes._Linguagem == 1)
                    {
                        MessageBox.Show("Erro de acesso aos dados " + ex.Message, "Erro");
                    }
                    if (configuracoes._Linguagem == 2)
                    {
                        MessageBox.Show("Error de acceso a datos " + ex.Message, "Error");
                    }
                    if (configuracoes._Linguagem == 3)
                    {
                        MessageBox.Show("Error accessing data " + ex.Message, "Fail");
                    }
                    if (configuracoes._Linguagem == 4)
                    {
                        MessageBox.Show("Ошибка доступа к данным." + ex.Message, "ошибка");
                    }

                }
                finally
                {
                    conexao.Close();
                }
            }
        }

        private void formataCabecalhoGridView()
        {
            switch (configuracoes._Linguagem)
            {
                case 1:
                    break;
                case 2:
                    {
                        dataGridView1.Columns[0].HeaderText = "Código";
                        dataGridView1.Columns[1].HeaderText = "ID";
                        dataGridView1.Columns[2].HeaderText = "Defibrilador";
                        dataGridView1.Columns[3].HeaderText = "ECG";
                        dataGridView1.Columns[4].HeaderText = "Batería";
                        dataGridView1.Columns[5].HeaderText = "Batería2";
                        dataGridView1.Columns[6].HeaderText = "Red";
                        dataGridView1.Columns[7].HeaderText = "Fecha";
                        break;
                    }
                case 3:
                    {
                        dataGridView1.Columns[0].HeaderText = "Code";
                        dataGridView1.Columns[1].HeaderText = "ID";
                        dataGridView1.Columns[2].HeaderText = "Defibrillator";
                        dataGridView1.Columns[3].HeaderText = "ECG";
                        dataGridView1.Columns[4].HeaderText = "Battery";
                        dataGridView1.Columns[5].HeaderText = "Battery2";
                        dataGridView1.Columns[6].HeaderText = "Mains";
                        dataGridView1.Columns[7].HeaderText = "Date";
                        break;
                    }
                case 4:
                    {
                        dataGridView1.Columns[0].HeaderText = "код";
                        dataGridView1.Columns[1].HeaderText = "ID";
                        dataGridView1.Columns[2].HeaderText = "дефибрилляции";
                        dataGridView1.Columns[3].HeaderText = "ЭКГ";
                        dataGridView1.Columns[4].HeaderText = "батареи";
                        dataGridView1.Columns[5].HeaderText = "батареи2";
                        dataGridView1.Columns[6].HeaderText = "Электрическая сеть";
                        dataGridView1.Columns[7].HeaderText = "дата";
                        break;
                    }

                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the thread culture, which drives how numbers and dates are formatted and parsed, to
        /// the one matching _Linguagem. A value outside 1 to 4 leaves the current culture in place,
        /// such as the pt-BR set in Load.
        /// </summary>
        private void AlteraLinguagem()
        {
            switch (configuracoes._Linguagem)
            {
                case 1:
                    //Português
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("pt-BR");
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-BR");
                    break;
                case 2:
                    //Espanhol
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("es-ES");
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-ES");
                    break;
                case 3:
                    // Inglês
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("En-US");
                    // Culture names are matched without regard to case, so En-US gives the same
                    // culture as en-US.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("En-US");
                    break;
                case 4:
                    // Russian
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("ru-RU");
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru-RU");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Closing sets the thread culture back to the language culture, replacing the pt-BR that
        /// Load set, so code running on this thread after the form closes formats with the
        /// configured language.
        /// </summary>
        private void frmLog_FormClosed(object sender, FormClosedEventArgs e)
        {
            AlteraLinguagem();
        }
    }
}
