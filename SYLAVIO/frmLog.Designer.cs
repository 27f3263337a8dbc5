namespace SYLAVIO
{
    partial class frmLog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLog));
            this.rdbTodos = new System.Windows.Forms.RadioButton();
            this.rdbComErro = new System.Windows.Forms.RadioButton();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.rdbSemErro = new System.Windows.Forms.RadioButton();
            this.btnRelatorio = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbTodosEquipamentos = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblDE = new System.Windows.Forms.Label();
            this.comboID = new System.Windows.Forms.ComboBox();
            this.lblEquipamento = new System.Windows.Forms.Label();
            this.dataInicial = new System.Windows.Forms.DateTimePicker();
            this.dataFinal = new System.Windows.Forms.DateTimePicker();
            this.lblAte = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbTodos
            // 
            this.rdbTodos.AutoSize = true;
            this.rdbTodos.Location = new System.Drawing.Point(6, 40);
            this.rdbTodos.Name = "rdbTodos";
            this.rdbTodos.Size = new System.Drawing.Size(196, 17);
            this.rdbTodos.TabIndex = 2;
            this.rdbTodos.TabStop = true;
            this.rdbTodos.Text = "Exibir todos os log's do equipamento";
            this.rdbTodos.UseVisualStyleBackColor = true;
            this.rdbTodos.CheckedChanged += new System.EventHandler(this.rdbTodos_CheckedChanged);
            // 
            // rdbComErro
            // 
            this.rdbComErro.AutoSize = true;
            this.rdbComErro.Location = new System.Drawing.Point(6, 63);
            this.rdbComErro.Name = "rdbComErro";
            this.rdbComErro.Size = new System.Drawing.Size(197, 17);
            this.rdbComErro.TabIndex = 3;
            this.rdbComErro.TabStop = true;
            this.rdbComErro.Text = "Exibir log's com erro do equipamento";
            this.rdbComErro.UseVisualStyleBackColor = true;
            this.rdbComErro.CheckedChanged += new System.EventHandler(this.rdbComErro_CheckedChanged);
            // 
            // dataGridView1
            // 
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(12, 127);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(615, 175);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            // 
            // rdbSemErro
            // 
            this.rdbSemErro.AutoSize = true;
            this.rdbSemErro.Location = new System.Drawing.Point(6, 86);
            this.rdbSemErro.Name = "rdbSemErro";
            this.rdbSemErro.Size = new System.Drawing.Size(201, 17);
            this.rdbSemErro.TabIndex = 4;
            this.rdbSemErro.TabStop = true;
            this.rdbSemErro.Text = "Exibir log's sem erros do equipamento";
            this.rdbSemErro.UseVisualStyleBackColor = true;
            this.rdbSemErro.CheckedChanged += new System.EventHandler(this.rdbSemErro_CheckedChanged);
            // 
            // btnRelatorio
            // 
            this.btnRelatorio.Location = new System.Drawing.Point(269, 44);
            this.btnRelatorio.Name = "btnRelatorio";
            this.btnRelatorio.Size = new System.Drawing.Size(80, 26);
            this.btnRelatorio.TabIndex = 5;
            this.btnRelatorio.Text = "Relatório";
            this.btnRelatorio.UseVisualStyleBackColor = true;
            this.btnRelatorio.Click += new System.EventHandler(this.btnRelatorio_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbTodosEquipamentos);
            this.groupBox1.Controls.Add(this.rdbSemErro);
            this.groupBox1.Controls.Add(this.rdbComErro);
            this.groupBox1.Controls.Add(this.rdbTodos);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(615, 109);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filtros";
            // 
            // rdbTodosEquipamentos
            // 
            this.rdbTodosEquipamentos.AutoSize = true;
            this.rdbTodosEquipamentos.Location = new System.Drawing.Point(6, 17);
            this.rdbTodosEquipamentos.Name = "rdbTodosEquipamentos";
            this.rdbTodosEquipamentos.Size = new System.Drawing.Size(117, 17);
            this.rdbTodosEquipamentos.TabIndex = 12;
            this.rdbTodosEquipamentos.TabStop = true;
            this.rdbTodosEquipamentos.Text = "Exibir todos os log's";
            this.rdbTodosEquipamentos.UseVisualStyleBackColor = true;
            this.rdbTodosEquipamentos.CheckedChanged += new System.EventHandler(this.rdbTodosEquipamentos_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblDE);
            this.groupBox2.Controls.Add(this.btnRelatorio);
            this.groupBox2.Controls.Add(this.comboID);
            this.groupBox2.Controls.Add(this.lblEquipamento);
            this.groupBox2.Controls.Add(this.dataInicial);
            this.groupBox2.Controls.Add(this.dataFinal);
            this.groupBox2.Controls.Add(this.lblAte);
            this.groupBox2.Location = new System.Drawing.Point(246, 19);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(363, 84);
            this.groupBox2.TabIndex = 13;
            this.groupBox2.TabStop = false;
            // 
            // lblDE
            // 
            this.lblDE.AutoSize = true;
            this.lblDE.Location = new System.Drawing.Point(16, 23);
            this.lblDE.Name = "lblDE";
            this.lblDE.Size = new System.Drawing.Size(24, 13);
            this.lblDE.TabIndex = 8;
            this.lblDE.Text = "De:";
            // 
            // comboID
            // 
            this.comboID.FormattingEnabled = true;
            this.comboID.Location = new System.Drawing.Point(109, 48);
            this.comboID.Name = "comboID";
            this.comboID.Size = new System.Drawing.Size(82, 21);
            this.comboID.TabIndex = 11;
            this.comboID.TextChanged += new System.EventHandler(this.comboID_TextChanged);
            // 
            // lblEquipamento
            // 
            this.lblEquipamento.AutoSize = true;
            this.lblEquipamento.Location = new System.Drawing.Point(16, 48);
            this.lblEquipamento.Name = "lblEquipamento";
            this.lblEquipamento.Size = new System.Drawing.Size(72, 13);
            this.lblEquipamento.TabIndex = 10;
            this.lblEquipamento.Text = "Equipamento:";
            // 
            // dataInicial
            // 
            this.dataInicial.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dataInicial.Location = new System.Drawing.Point(71, 16);
            this.dataInicial.Name = "dataInicial";
            this.dataInicial.Size = new System.Drawing.Size(120, 20);
            this.dataInicial.TabIndex = 6;
            this.dataInicial.ValueChanged += new System.EventHandler(this.dataInicial_ValueChanged);
            // 
            // dataFinal
            // 
            this.dataFinal.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dataFinal.Location = new System.Drawing.Point(229, 16);
            this.dataFinal.Name = "dataFinal";
            this.dataFinal.Size = new System.Drawing.Size(120, 20);
            this.dataFinal.TabIndex = 7;
            this.dataFinal.ValueChanged += new System.EventHandler(this.dataFinal_ValueChanged);
            // 
            // lblAte
            // 
            this.lblAte.AutoSize = true;
            this.lblAte.Location = new System.Drawing.Point(197, 22);
            this.lblAte.Name = "lblAte";
            this.lblAte.Size = new System.Drawing.Size(26, 13);
            this.lblAte.TabIndex = 9;
            this.lblAte.Text = "Até:";
            // 
            // btnCancel
            // 
            this.btnCancel.Image = global::SYLAVIO.Properties.Resources.X;
            this.btnCancel.Location = new System.Drawing.Point(563, 308);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 39);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(639, 354);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.dataGridView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Log de Leituras do Equipamento";
            this.Activated += new System.EventHandler(this.frmLog_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmLog_FormClosed);
            this.Load += new System.EventHandler(this.frmLog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton rdbTodos;
        private System.Windows.Forms.RadioButton rdbComErro;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.RadioButton rdbSemErro;
        private System.Windows.Forms.Button btnRelatorio;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblAte;
        private System.Windows.Forms.Label lblDE;
        private System.Windows.Forms.DateTimePicker dataFinal;
        private System.Windows.Forms.DateTimePicker dataInicial;
        private System.Windows.Forms.ComboBox comboID;
        private System.Windows.Forms.Label lblEquipamento;
        private System.Windows.Forms.RadioButton rdbTodosEquipamentos;
        private System.Windows.Forms.GroupBox groupBox2;
    }
}
