/*
 * Loads the outgoing mail settings from the Email table of an OleDb database into the form,
 * relabels the controls for the language stored in Configuracoes, and writes the edited values
 * back on OK. The Load event runs CarregaEmail, then SetaConfiguracoes, then a switch on the
 * language code. The only state these steps share is the language code in the configuracoes field.
 * Each data method opens its own connection inside a using block and reports OleDbException in a
 * message box. The KeyPress handlers turn Enter into a Tab and, on three fields, drop characters
 * that are not allowed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data.OleDb;

namespace SYLAVIO
{
    /// <summary>
    /// Settings window for the outgoing mail account and the recipients of test results.
    /// </summary>
    public class frmEmail : Form
    {

        /// <summary>
        /// Dispose releases this container only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;



        /// <summary>
        /// tabDestinatario is added to this control first, so it gets index 0 and, with
        /// SelectedIndex 0, the recipient page is the one shown when the form opens.
        /// </summary>
        private TabControl tabControl1;
        private TabPage tabRemetente;
        private TabPage tabDestinatario;

        #region private

        private Button btnOK;
        private Button btnCancel;

        private TextBox txtRemetente;
        private Label lblRemetente;
 
        private TextBox txtSMTP;
        private Label lblSMTP;

        /// <summary>
        /// MaxLength 10 lets the user type a number too large for int. For example, 9999999999 is
        /// above 2147483647, so int.TryParse fails on save and the port message appears.
        /// </summary>
        private TextBox txtPorta;
        private Label lblPorta;

        private TextBox txtCopia;
        private Label lblCopia;

        private TextBox txtDestinatario;
        private Label lblDestinatario;

        /// <summary>
        /// The text is masked with '*' and has no KeyPress filter, so any character can be typed
        /// here.
        /// </summary>
        private TextBox txtSenha;
        private Label lblSenha;

        /// <summary>
        /// Its state is read from and saved to the EnviarEmail column.
        /// </summary>
        private CheckBox chkenviaemail;
        private CheckBox chkSSL;
        #endregion

        /// <summary>
        /// Only _Linguagem is used here: SetaConfiguracoes writes it and frmEmail_Load reads it.
        /// </summary>
        private ClsConfiguracoes configuracoes = new ClsConfiguracoes();

        #region "Construtores"

        /// <summary>
        /// The constructor only builds the controls. Data and language texts are applied later, in
        /// the Load event.
        /// </summary>
        public frmEmail()
        {
            // Sets the Portuguese designer texts, which CarregaEmail and the language switch may
            // then overwrite.
            InitializeComponent();
        }

        #endregion

        #region "N-Camadas"

        /// <summary>
        /// Loads the Email table into the fields. A null or empty column keeps the designer's
        /// value. If there are several rows, the last non-empty value wins.
        /// </summary>
        public void CarregaEmail()
        {
            // The using block disposes the connection after the finally block has closed it. A
            // second close of an OleDbConnection raises no error.
            using (OleDbConnection conn = ClsDados.getInstancia().getConexao())
            {
                try
                {

                    //Abre a conexão com o banco de dados
                    conn.Open();

                    DataSet tabelas = new DataSet();

                    // Opens a new DataSet on every call, so a reload replaces the fields rather
                    // than merging them.
                    OleDbDataAdapter adapter = new OleDbDataAdapter("Select * from Email", conn);
                    adapter.Fill(tabelas);

                    // A SELECT fills one table even when it returns no rows. With zero rows the
                    // loop does not run, and every field keeps its designer value: empty text and
                    // unchecked boxes.
                    DataTable cur = tabelas.Tables[0];
                    foreach (DataRow linha in cur.Rows)
                    {
                        // ToString on a DBNull value gives "", so null columns take this skip path
                        // as well.
                        if (linha["Remetente"].ToString() != "")
                        {
                            this.txtRemetente.Text = linha["Remetente"].ToString();
                        }
                        if (linha["SMTP"].ToString() != "")
                        {
                            this.txtSMTP.Text = linha["SMTP"].ToString();
                        }
                        if (linha["PORTA"].ToString() != "")
                        {
                            this.txtPorta.Text = linha["PORTA"].ToString();
                        }
                        if (linha["Senha"].ToString() != "")
                        {
                            this.txtSenha.Text = linha["Senha"].ToString();
                        }
                        if (linha["Destinatario"].ToString() != "")
                        {
                            this.txtDestinatario.Text = linha["Destinatario"].ToString();
                        }
                        if (linha["Copia"].ToString() != "")
                        {
                            this.txtCopia.Text = linha["Copia"].ToString();
                        }

                        if (linha["SSL"].ToString() != "")
                        {
                            // bool.Parse only accepts "True" or "False" in any case. Any other
                            // text throws FormatException, which the OleDbException handler does
                            // not catch.
                            this.chkSSL.Checked = bool.Parse(linha["SSL"].ToString());
                        }

                        if (linha["EnviarEmail"].ToString() != "")
                        {
                            // If the provider returns the column as a bool, its ToString is "True"
                            // or "False", which bool.Parse accepts.
                            this.chkenviaemail.Checked = bool.Parse(linha["EnviarEmail"].ToString());
                        }



                    }

                }
                catch (OleDbException ex)
                {
                    // Data errors are only reported, so the form still opens with the values read
                    // so far.
                    MessageBox.Show("Erro de acesso aos dados " + ex.Message, "Erro");
                }
                finally
                {
                    // This also runs when an exception other than OleDbException leaves the
                    // method.
                    conn.Close();
                }
            }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Closes the form without touching the database, so the stored values stay as they were.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Saves the form into row Codigo = 1 of Email and offers to restart the application.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            using (OleDbConnection conn = ClsDados.getInstancia().getConexao())
            {
                try
                {
                    //Abre a conexão com o banco de dados
                    conn.Open();
                    // Each failed check returns from inside the using block, which also skips the
                    // Close below. The window stays open so the user can correct the field. Cópia
                    // is not checked and may be empty.
                    if (this.txtRemetente.Text == "")
                    {
                        MessageBox.Show("Preencha os dados do remetente", "E-mail");
                        return;
                    }
                    if (this.txtSMTP.Text == "")
                    {
                        MessageBox.Show("Preencha o endereço SMTP", "E-mail");
                        return;
                    }
                    int porta;
                    // Any text that fits in an int passes this check. For example, 0 and 70000 are
                    // both saved as typed.
                    if (!int.TryParse(this.txtPorta.Text, out porta))
                    {
                        MessageBox.Show("Preencha a porta", "E-mail");
                        return;
                    }
                    if (this.txtSenha.Text == "")
                    {
                        MessageBox.Show("Preencha a senha", "E-mail");
                        return;
                    }
                    if (this.txtDestinatario.Text == "")
                    {
                        MessageBox.Show("Preencha o endereço do destinatário", "E-mail");
                        return;
                    }

                    // OleDb binds "?" markers by position, not by name. The Add calls below must
                    // keep this exact order: Remetente, SMTP, Senha, Porta, Destinatario, Copia,
                    // SSL, EnviarEmail.
                    string vSql = "Update Email set Remetente = ?, SMTP = ?, Senha = ?,"
                    + " Porta = ?, Destinatario = ?, Copia = ?, SSL = ?, EnviarEmail = ? Where Codigo = 1";

                    // Porta is bound as an int, and SSL and EnviarEmail as bools, so the provider
                    // receives typed values rather than text.
                    OleDbCommand cmd = new OleDbCommand(vSql, conn);
                    cmd.Parameters.AddWithValue("@Remetente", txtRemetente.Text);
                    cmd.Parameters.AddWithValue("@SMTP", txtSMTP.Text);
                    cmd.Parameters.AddWithValue("@Senha", txtSenha.Text);
                    cmd.Parameters.AddWithValue("@Porta", porta);
                    cmd.Parameters.AddWithValue("@Destinatario", this.txtDestinatario.Text);
                    cmd.Parameters.AddWithValue("@Copia", txtCopia.Text);
                    cmd.Parameters.AddWithValue("@SSL", this.chkSSL.Checked);
                    cmd.Parameters.AddWithValue("@EnviarEmail", this.chkenviaemail.Checked);

                    // Only Fill is called on this adapter, so the statement runs through
                    // SelectCommand.
                    OleDbDataAdapter Adap = new OleDbDataAdapter();
                    Adap.SelectCommand = cmd;

                    OleDbCommandBuilder cb = new OleDbCommandBuilder(Adap);

                    // If no row has Codigo = 1, the UPDATE changes nothing and raises no error, so
                    // the restart prompt still appears.
                    DataTable tabela = new DataTable();
                    // Fill runs the UPDATE through SelectCommand. No rows come back, so the table
                    // stays empty.
                    Adap.Fill(tabela);

                    // The saved values take effect only after a restart.
                    DialogResult resposta = MessageBox.Show("É necessário reiniciar para efetuar a alteração dos dados.\nGostaria de fazer isso agora ?", "Configuração de e-mail", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (resposta == DialogResult.Yes)
                    {
                        // Application.Exit closes every form, but this method still runs on to the
                        // Close below.
                        Application.Exit();
                    }




                }
                catch (OleDbException ex)
                {
                    // After this message, the Close call at the end of the method still shuts the
                    // form.
                    MessageBox.Show("Erro de acesso aos dados " + ex.Message, "Erro");
                }
                finally
                {
                    conn.Close();
                }

            }
            // Reached after a save or a handled data error, but not after a failed field check.
            this.Close();
        }

        /// <summary>
        /// SetaConfiguracoes must run before the switch, because it fills _Linguagem. Values 1 and
        /// any unlisted number keep the Portuguese designer texts.
        /// </summary>
        private void frmEmail_Load(object sender, EventArgs e)
        {
            // Fills the fields before the labels are translated. A data error here shows a
            // message, and loading carries on with the language step.
            this.CarregaEmail();
            this.SetaConfiguracoes();

            // Example: a stored Linguagem of "3" becomes 3 and selects the English texts; 1 or 7
            // skips every case.
            switch (configuracoes._Linguagem)
            {

                // Each case sets the same ten control texts plus the window title. A new language
                // case needs all eleven, or the missing ones stay in Portuguese.
                case 2:
                    //Espanhol
                    this.lblDestinatario.Text = "Dirección del destinatario:";
                    this.lblCopia.Text = "Con copia:";
                    this.chkenviaemail.Text = "Enviar e-mail al destinatario al recibir prueba del equipo.";
                    this.lblRemetente.Text = "Dirección del remitente:";
                    this.lblSMTP.Text = "SMTP Dirección:";
                    this.lblSenha.Text = "Contraseña para el servidor de e-mail:";
                    this.lblPorta.Text = "Puerto de envío:";
                    this.chkSSL.Text = "El servidor requiere una conexión cifrada (SSL).";
                    this.tabRemetente.Text = "Remitente de datos";
                    this.tabDestinatario.Text = "E-mail para enviar";
                    
                    // The title stays the same as the designer's "E-mail". Only the Russian case
                    // changes it.
                    this.Text = "E-mail";
                    break;

                case 3:
                    //Ingles
                    this.lblDestinatario.Text = "Recipient address:";
                    this.lblCopia.Text = "with copy:";
                    this.chkenviaemail.Text = "Send e-mail to the recipient when receiving test equipment.";
                    this.lblRemetente.Text = "Sender address:";
                    this.lblSMTP.Text = "SMTP Address:";
                    this.lblSenha.Text = "Password for the e-mail server:";
                    this.lblPorta.Text = "Send port:";
                    this.chkSSL.Text = "Server requires an encrypted connection (SSL)";
                    this.tabRemetente.Text = "Data Sender To";
                    this.tabDestinatario.Text = "E-mail to send";

                    this.Text = "E-mail";
                    break;

                // Unlike cases 2 and 3, this case also replaces the window title.
                case 4:
                    //Russo

                    this.lblDestinatario.Text = "Адрес получателя:";
                    this.lblCopia.Text = "Копия:";
                    this.chkenviaemail.Text = "Отправить сообщение получателю при получении результатов тестирования прибора.";
                    this.lblRemetente.Text = "Адрес отправителя:";
                    this.lblSMTP.Text = "Адрес SMTP-сервера:";
                    this.lblSenha.Text = "Пароль сервера электронной почты:";
                    this.lblPorta.Text = "Порт отправки:";
                    this.chkSSL.Text = "Сервер требует шифрованного соединения (SSL)";
                    this.tabRemetente.Text = "Отправитель данных";
                    this.tabDestinatario.Text = "Электронная почта для отправки";

                    this.Text = "Электронная почта";
                    break;



            }
        }

        /// <summary>
        /// Reads the language code from Configuracoes. If there are several rows, the last row
        /// wins. If there are none, _Linguagem keeps its initial value. A non-numeric value makes
        /// int.Parse throw, and only OleDbException is caught here.
        /// </summary>
        private void SetaConfiguracoes()
        {
            // Uses a separate connection from CarregaEmail, so the two reads do not depend on each
            // other's open state.
            using (OleDbConnection conn = ClsDados.getInstancia().getConexao())
            {
                try
                {

                    //Abre a conexão com o banco de dados
                    conn.Open();

                    DataSet tabelas = new DataSet();

                    OleDbDataAdapter adapter = new OleDbDataAdapter("Select * from Configuracoes", conn);
                    adapter.Fill(tabelas);

                    DataTable cur = tabelas.Tables[0];
                    foreach (DataRow linha in cur.Rows)
                    {
                        // Example: rows with Linguagem "2" and then "4" leave _Linguagem at 4.
                        configuracoes._Linguagem = int.Parse(linha["Linguagem"].ToString());
                    }


                }
                catch (OleDbException ex)
                {
                    // After this message, _Linguagem keeps whatever value it held, and the switch
                    // in frmEmail_Load uses that value.
                    MessageBox.Show(ex.Message, "Fail");
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        #endregion
        /// <summary>
        /// base.Dispose releases the controls added to the form, including the tab pages and
        /// buttons.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region ResizableFormCode
        /// <summary>
        /// Builds and places every control, wires Load and the button Click handlers, and attaches
        /// KeyPress handlers to every text box except txtSenha. SuspendLayout and ResumeLayout
        /// bracket the setup so layout runs once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEmail));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDestinatario = new System.Windows.Forms.TabPage();
            this.chkenviaemail = new System.Windows.Forms.CheckBox();
            this.txtCopia = new System.Windows.Forms.TextBox();
            this.lblCopia = new System.Windows.Forms.Label();
            this.txtDestinatario = new System.Windows.Forms.TextBox();
            this.lblDestinatario = new System.Windows.Forms.Label();
            this.tabRemetente = new System.Windows.Forms.TabPage();
            this.chkSSL = new System.Windows.Forms.CheckBox();
            this.txtSenha = new System.Windows.Forms.TextBox();
            this.lblSenha = new System.Windows.Forms.Label();
            this.txtPorta = new System.Windows.Forms.TextBox();
            this.lblPorta = new System.Windows.Forms.Label();
            this.txtSMTP = new System.Windows.Forms.TextBox();
            this.lblSMTP = new System.Windows.Forms.Label();
            this.txtRemetente = new System.Windows.Forms.TextBox();
            this.lblRemetente = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabDestinatario.SuspendLayout();
            this.tabRemetente.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = System.Windows.Forms.TabAppearance.Buttons;
            this.tabControl1.Controls.Add(this.tabDestinatario);
            this.tabControl1.Controls.Add(this.tabRemetente);
            this.tabControl1.Location = new System.Drawing.Point(12, 21);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(615, 275);
            this.tabControl1.TabIndex = 3;
            // 
            // tabDestinatario
            // 
            this.tabDestinatario.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tabDestinatario.Controls.Add(this.chkenviaemail);
            this.tabDestinatario.Controls.Add(this.txtCopia);
            this.tabDestinatario.Controls.Add(this.lblCopia);
            this.tabDestinatario.Controls.Add(this.txtDestinatario);
            this.tabDestinatario.Controls.Add(this.lblDestinatario);
            this.tabDestinatario.Location = new System.Drawing.Point(4, 25);
            this.tabDestinatario.Name = "tabDestinatario";
            this.tabDestinatario.Padding = new System.Windows.Forms.Padding(3);
            this.tabDestinatario.Size = new System.Drawing.Size(607, 246);
            this.tabDestinatario.TabIndex = 1;
            this.tabDestinatario.Text = "E-mail para enviar";
            this.tabDestinatario.UseVisualStyleBackColor = true;
            // 
            // chkenviaemail
            // 
            this.chkenviaemail.AutoSize = true;
            this.chkenviaemail.Location = new System.Drawing.Point(30, 137);
            this.chkenviaemail.Name = "chkenviaemail";
            this.chkenviaemail.Size = new System.Drawing.Size(359, 17);
            this.chkenviaemail.TabIndex = 10;
            this.chkenviaemail.Text = "Enviar e-mail para o destinatário quando receber teste de equipamento";
            this.chkenviaemail.UseVisualStyleBackColor = true;
            // 
            // txtCopia
            // 
            this.txtCopia.Location = new System.Drawing.Point(30, 92);
            this.txtCopia.MaxLength = 50;
            this.txtCopia.Name = "txtCopia";
            this.txtCopia.Size = new System.Drawing.Size(280, 20);
            this.txtCopia.TabIndex = 9;
            this.txtCopia.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCopia_KeyPress);
            // 
            // lblCopia
            // 
            this.lblCopia.AutoSize = true;
            this.lblCopia.Location = new System.Drawing.Point(27, 76);
            this.lblCopia.Name = "lblCopia";
            this.lblCopia.Size = new System.Drawing.Size(61, 13);
            this.lblCopia.TabIndex = 2;
            this.lblCopia.Text = "Cópia para:";
            // 
            // txtDestinatario
            // 
            this.txtDestinatario.Location = new System.Drawing.Point(30, 40);
            this.txtDestinatario.MaxLength = 50;
            this.txtDestinatario.Name = "txtDestinatario";
            this.txtDestinatario.Size = new System.Drawing.Size(280, 20);
            this.txtDestinatario.TabIndex = 8;
            this.txtDestinatario.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDestinatario_KeyPress);
            // 
            // lblDestinatario
            // 
            this.lblDestinatario.AutoSize = true;
            this.lblDestinatario.Location = new System.Drawing.Point(27, 24);
            this.lblDestinatario.Name = "lblDestinatario";
            this.lblDestinatario.Size = new System.Drawing.Size(128, 13);
            this.lblDestinatario.TabIndex = 0;
            this.lblDestinatario.Text = "Endereço do destinatário:";
            // 
            // tabRemetente
            // 
            this.tabRemetente.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.tabRemetente.Controls.Add(this.chkSSL);
            this.tabRemetente.Controls.Add(this.txtSenha);
            this.tabRemetente.Controls.Add(this.lblSenha);
            this.tabRemetente.Controls.Add(this.txtPorta);
            this.tabRemetente.Controls.Add(this.lblPorta);
            this.tabRemetente.Controls.Add(this.txtSMTP);
            this.tabRemetente.Controls.Add(this.lblSMTP);
            this.tabRemetente.Controls.Add(this.txtRemetente);
            this.tabRemetente.Controls.Add(this.lblRemetente);
            this.tabRemetente.Location = new System.Drawing.Point(4, 25);
            this.tabRemetente.Name = "tabRemetente";
            this.tabRemetente.Padding = new System.Windows.Forms.Padding(3);
            this.tabRemetente.Size = new System.Drawing.Size(607, 246);
            this.tabRemetente.TabIndex = 0;
            this.tabRemetente.Text = "Dados do Remetente";
            this.tabRemetente.UseVisualStyleBackColor = true;
            // 
            // chkSSL
            // 
            this.chkSSL.AutoSize = true;
            this.chkSSL.Location = new System.Drawing.Point(26, 219);
            this.chkSSL.Name = "chkSSL";
            this.chkSSL.Size = new System.Drawing.Size(259, 17);
            this.chkSSL.TabIndex = 5;
            this.chkSSL.Text = "Servidor requer uma conexão criptografada (SSL)";
            this.chkSSL.UseVisualStyleBackColor = true;
            // 
            // txtSenha
            // 
            this.txtSenha.Location = new System.Drawing.Point(26, 135);
            this.txtSenha.MaxLength = 50;
            this.txtSenha.Name = "txtSenha";
            this.txtSenha.PasswordChar = '*';
            this.txtSenha.Size = new System.Drawing.Size(135, 20);
            this.txtSenha.TabIndex = 3;
            // 
            // lblSenha
            // 
            this.lblSenha.AutoSize = true;
            this.lblSenha.Location = new System.Drawing.Point(23, 119);
            this.lblSenha.Name = "lblSenha";
            this.lblSenha.Size = new System.Drawing.Size(138, 13);
            this.lblSenha.TabIndex = 6;
            this.lblSenha.Text = "Senha do servidor de e-mail";
            // 
            // txtPorta
            // 
            this.txtPorta.Location = new System.Drawing.Point(26, 183);
            this.txtPorta.MaxLength = 10;
            this.txtPorta.Name = "txtPorta";
            this.txtPorta.Size = new System.Drawing.Size(86, 20);
            this.txtPorta.TabIndex = 4;
            this.txtPorta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPorta_KeyPress);
            // 
            // lblPorta
            // 
            this.lblPorta.AutoSize = true;
            this.lblPorta.Location = new System.Drawing.Point(23, 167);
            this.lblPorta.Name = "lblPorta";
            this.lblPorta.Size = new System.Drawing.Size(79, 13);
            this.lblPorta.TabIndex = 4;
            this.lblPorta.Text = "Porta de envio:";
            // 
            // txtSMTP
            // 
            this.txtSMTP.Location = new System.Drawing.Point(26, 86);
            this.txtSMTP.MaxLength = 50;
            this.txtSMTP.Name = "txtSMTP";
            this.txtSMTP.Size = new System.Drawing.Size(286, 20);
            this.txtSMTP.TabIndex = 2;
            this.txtSMTP.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSMTP_KeyPress);
            // 
            // lblSMTP
            // 
            this.lblSMTP.AutoSize = true;
            this.lblSMTP.Location = new System.Drawing.Point(23, 70);
            this.lblSMTP.Name = "lblSMTP";
            this.lblSMTP.Size = new System.Drawing.Size(89, 13);
            this.lblSMTP.TabIndex = 2;
            this.lblSMTP.Text = "Endereço SMTP:";
            // 
            // txtRemetente
            // 
            this.txtRemetente.Location = new System.Drawing.Point(26, 38);
            this.txtRemetente.MaxLength = 50;
            this.txtRemetente.Name = "txtRemetente";
            this.txtRemetente.Size = new System.Drawing.Size(286, 20);
            this.txtRemetente.TabIndex = 1;
            this.txtRemetente.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRemetente_KeyPress);
            // 
            // lblRemetente
            // 
            this.lblRemetente.AutoSize = true;
            this.lblRemetente.Location = new System.Drawing.Point(23, 22);
            this.lblRemetente.Name = "lblRemetente";
            this.lblRemetente.Size = new System.Drawing.Size(121, 13);
            this.lblRemetente.TabIndex = 0;
            this.lblRemetente.Text = "Endereço do remetente:";
            // 
            // btnCancel
            // 
            this.btnCancel.Image = global::SYLAVIO.Properties.Resources.X;
            this.btnCancel.Location = new System.Drawing.Point(555, 302);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(71, 36);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Image = global::SYLAVIO.Properties.Resources.OK;
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnOK.Location = new System.Drawing.Point(478, 302);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(71, 37);
            this.btnOK.TabIndex = 6;
            this.btnOK.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // frmEmail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(639, 354);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmEmail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "E-mail";
            this.Load += new System.EventHandler(this.frmEmail_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabDestinatario.ResumeLayout(false);
            this.tabDestinatario.PerformLayout();
            this.tabRemetente.ResumeLayout(false);
            this.tabRemetente.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion ResizableFormCode
        #region EventosTextbox

        /// <summary>
        /// Port field: Enter moves to the next control, and only digits and backspace (char 8)
        /// reach the box. These handlers filter typed keys only, so pasted text is not checked.
        /// </summary>
        private void txtPorta_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Tecla enter passa para o próximo campo - tabulação
            if (e.KeyChar == Convert.ToChar(13))
            {
                e.Handled = true;
                // Enter is already marked handled here, so the digit check below cannot undo it.
                SendKeys.Send("{TAB}");
            }

            //Letras níndigena, caractes especiais não aceitos /\ | * ? entre outros - || Tecla backspace é o caracte 8 (&#8)
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != 8)
            {
                // Enter (13) is not a number, so it is blocked here as well. Char.IsNumber also
                // accepts non-ASCII numerals such as '²', which int.TryParse then rejects on save.
                e.Handled = true;
            }

        }

        /// <summary>
        /// Sender field: only letters, digits, '.', '@', '-', '_' and backspace are kept.
        /// </summary>
        private void txtRemetente_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Tecla enter passa para o próximo campo - tabulação
            if (e.KeyChar == Convert.ToChar(13))
            {
                e.Handled = true;
                // SendKeys sends a Tab keystroke, which moves focus to the next control in tab
                // order.
                SendKeys.Send("{TAB}");
            }

            //Letras níndigena, caractes especiais não aceitos /\ | * ? entre outros - || Tecla backspace é o caracte 8 (&#8)
            if (!Char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != 8 && e.KeyChar != '.' && e.KeyChar != '@' && e.KeyChar != '-' && e.KeyChar != '_')
            {
                // Char.IsLetterOrDigit also accepts accented letters such as 'ç'. For example,
                // "user.name@mail-host.com" can be typed in full, while a space or '+' is dropped.
                e.Handled = true;
            }

        }

        /// <summary>
        /// SMTP field: only letters, digits, '.', '-' and backspace are kept, so a host name or a
        /// numeric IP address can be typed.
        /// </summary>
        private void txtSMTP_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Tecla enter passa para o próximo campo - tabulação
            if (e.KeyChar == Convert.ToChar(13))
            {
                e.Handled = true;
                SendKeys.Send("{TAB}");
            }

            // ':' and '@' are dropped, so text such as "host:587" cannot be typed here. The port
            // has its own field.
            if (!Char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != 8 && e.KeyChar != '.' && e.KeyChar != '-')
            {
                e.Handled = true;
            }

        }

        /// <summary>
        /// Enter moves focus on. Any other character is accepted here.
        /// </summary>
        private void txtDestinatario_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Tecla enter passa para o próximo campo - tabulação
            if (e.KeyChar == Convert.ToChar(13))
            {
                // There is no character filter, so only MaxLength 50 limits what can be typed.
                e.Handled = true;
                SendKeys.Send("{TAB}");
            }
        }

        /// <summary>
        /// Same Enter handling as the recipient field. This field may be left empty, because
        /// btnOK_Click does not check it.
        /// </summary>
        private void txtCopia_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Tecla enter passa para o próximo campo - tabulação
            if (e.KeyChar == Convert.ToChar(13))
            {
                e.Handled = true;
                SendKeys.Send("{TAB}");
            }
        }
        #endregion

    }
}
