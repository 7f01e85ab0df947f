namespace SETUP
{
    partial class Motor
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Motor));
            this.btnBack = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txAccount = new System.Windows.Forms.TextBox();
            this.txDomain = new System.Windows.Forms.TextBox();
            this.lblDomain = new System.Windows.Forms.Label();
            this.txMachine = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnQuery = new System.Windows.Forms.Button();
            this.radioCluster = new System.Windows.Forms.RadioButton();
            this.radioFirst = new System.Windows.Forms.RadioButton();
            this.panelSQL = new System.Windows.Forms.Panel();
            this.txSqlConfirm = new System.Windows.Forms.TextBox();
            this.lbSQLConfirm = new System.Windows.Forms.Label();
            this.chkUseTrust = new System.Windows.Forms.CheckBox();
            this.txSqlPass = new System.Windows.Forms.TextBox();
            this.lbSQLPass = new System.Windows.Forms.Label();
            this.txSqlAcct = new System.Windows.Forms.TextBox();
            this.lbSQLUser = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.cboDatabase = new System.Windows.Forms.ComboBox();
            this.lbDatabase = new System.Windows.Forms.Label();
            this.txSqlServer = new System.Windows.Forms.TextBox();
            this.lbSQLServer = new System.Windows.Forms.Label();
            this.btnInfo = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.olvName = new BrightIdeasSoftware.OLVColumn();
            this.olvStatus = new BrightIdeasSoftware.OLVColumn();
            this.olvDetail = new BrightIdeasSoftware.OLVColumn();
            this.olvProduct = new BrightIdeasSoftware.ObjectListView();
            this.panel1.SuspendLayout();
            this.panelSQL.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.olvProduct)).BeginInit();
            this.SuspendLayout();
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(113, 367);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 1;
            this.btnBack.Text = "Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // label7
            // 
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label7.Location = new System.Drawing.Point(19, 354);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(552, 2);
            this.label7.TabIndex = 20;
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(497, 367);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(19, 367);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Exit Setup";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Account:";
            // 
            // txAccount
            // 
            this.txAccount.Location = new System.Drawing.Point(117, 16);
            this.txAccount.Name = "txAccount";
            this.txAccount.ReadOnly = true;
            this.txAccount.Size = new System.Drawing.Size(238, 20);
            this.txAccount.TabIndex = 4;
            // 
            // txDomain
            // 
            this.txDomain.Location = new System.Drawing.Point(117, 45);
            this.txDomain.Name = "txDomain";
            this.txDomain.ReadOnly = true;
            this.txDomain.Size = new System.Drawing.Size(238, 20);
            this.txDomain.TabIndex = 6;
            // 
            // lblDomain
            // 
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new System.Drawing.Point(13, 48);
            this.lblDomain.Name = "lblDomain";
            this.lblDomain.Size = new System.Drawing.Size(46, 13);
            this.lblDomain.TabIndex = 5;
            this.lblDomain.Text = "Domain:";
            // 
            // txMachine
            // 
            this.txMachine.Location = new System.Drawing.Point(117, 74);
            this.txMachine.Name = "txMachine";
            this.txMachine.ReadOnly = true;
            this.txMachine.Size = new System.Drawing.Size(238, 20);
            this.txMachine.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 77);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Machine:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 105);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 34;
            this.label3.Text = "Installation:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnQuery);
            this.panel1.Controls.Add(this.radioCluster);
            this.panel1.Controls.Add(this.radioFirst);
            this.panel1.Location = new System.Drawing.Point(104, 101);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(466, 57);
            this.panel1.TabIndex = 35;
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(368, 29);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(95, 23);
            this.btnQuery.TabIndex = 39;
            this.btnQuery.Text = "Query";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // radioCluster
            // 
            this.radioCluster.AutoSize = true;
            this.radioCluster.Location = new System.Drawing.Point(15, 31);
            this.radioCluster.Name = "radioCluster";
            this.radioCluster.Size = new System.Drawing.Size(355, 17);
            this.radioCluster.TabIndex = 38;
            this.radioCluster.Text = "Additional Pooled Generator For Existing Argent Advanced Clustering  ";
            this.radioCluster.UseVisualStyleBackColor = true;
            this.radioCluster.CheckedChanged += new System.EventHandler(this.radioFirst_CheckedChanged);
            // 
            // radioFirst
            // 
            this.radioFirst.AutoSize = true;
            this.radioFirst.Checked = true;
            this.radioFirst.Location = new System.Drawing.Point(15, 4);
            this.radioFirst.Name = "radioFirst";
            this.radioFirst.Size = new System.Drawing.Size(226, 17);
            this.radioFirst.TabIndex = 37;
            this.radioFirst.TabStop = true;
            this.radioFirst.Text = "Single Generator Or First Pooled Generator";
            this.radioFirst.UseVisualStyleBackColor = true;
            this.radioFirst.CheckedChanged += new System.EventHandler(this.radioFirst_CheckedChanged);
            // 
            // panelSQL
            // 
            this.panelSQL.Controls.Add(this.txSqlConfirm);
            this.panelSQL.Controls.Add(this.lbSQLConfirm);
            this.panelSQL.Controls.Add(this.chkUseTrust);
            this.panelSQL.Controls.Add(this.txSqlPass);
            this.panelSQL.Controls.Add(this.lbSQLPass);
            this.panelSQL.Controls.Add(this.txSqlAcct);
            this.panelSQL.Controls.Add(this.lbSQLUser);
            this.panelSQL.Controls.Add(this.btnRefresh);
            this.panelSQL.Controls.Add(this.cboDatabase);
            this.panelSQL.Controls.Add(this.lbDatabase);
            this.panelSQL.Controls.Add(this.txSqlServer);
            this.panelSQL.Controls.Add(this.lbSQLServer);
            this.panelSQL.Location = new System.Drawing.Point(13, 162);
            this.panelSQL.Name = "panelSQL";
            this.panelSQL.Size = new System.Drawing.Size(558, 181);
            this.panelSQL.TabIndex = 36;
            // 
            // txSqlConfirm
            // 
            this.txSqlConfirm.Location = new System.Drawing.Point(105, 129);
            this.txSqlConfirm.Name = "txSqlConfirm";
            this.txSqlConfirm.Size = new System.Drawing.Size(238, 20);
            this.txSqlConfirm.TabIndex = 43;
            this.txSqlConfirm.UseSystemPasswordChar = true;
            // 
            // lbSQLConfirm
            // 
            this.lbSQLConfirm.AutoSize = true;
            this.lbSQLConfirm.Location = new System.Drawing.Point(1, 131);
            this.lbSQLConfirm.Name = "lbSQLConfirm";
            this.lbSQLConfirm.Size = new System.Drawing.Size(68, 13);
            this.lbSQLConfirm.TabIndex = 44;
            this.lbSQLConfirm.Text = "Confirmation:";
            // 
            // chkUseTrust
            // 
            this.chkUseTrust.AutoSize = true;
            this.chkUseTrust.Location = new System.Drawing.Point(105, 159);
            this.chkUseTrust.Name = "chkUseTrust";
            this.chkUseTrust.Size = new System.Drawing.Size(141, 17);
            this.chkUseTrust.TabIndex = 45;
            this.chkUseTrust.Text = "Use Trusted Connection";
            this.chkUseTrust.UseVisualStyleBackColor = true;
            this.chkUseTrust.CheckedChanged += new System.EventHandler(this.chkUseTrust_Click);
            // 
            // txSqlPass
            // 
            this.txSqlPass.Location = new System.Drawing.Point(105, 99);
            this.txSqlPass.Name = "txSqlPass";
            this.txSqlPass.Size = new System.Drawing.Size(238, 20);
            this.txSqlPass.TabIndex = 42;
            this.txSqlPass.UseSystemPasswordChar = true;
            // 
            // lbSQLPass
            // 
            this.lbSQLPass.AutoSize = true;
            this.lbSQLPass.Location = new System.Drawing.Point(1, 101);
            this.lbSQLPass.Name = "lbSQLPass";
            this.lbSQLPass.Size = new System.Drawing.Size(56, 13);
            this.lbSQLPass.TabIndex = 41;
            this.lbSQLPass.Text = "Password:";
            // 
            // txSqlAcct
            // 
            this.txSqlAcct.Location = new System.Drawing.Point(105, 69);
            this.txSqlAcct.Name = "txSqlAcct";
            this.txSqlAcct.Size = new System.Drawing.Size(238, 20);
            this.txSqlAcct.TabIndex = 40;
            // 
            // lbSQLUser
            // 
            this.lbSQLUser.AutoSize = true;
            this.lbSQLUser.Location = new System.Drawing.Point(1, 71);
            this.lbSQLUser.Name = "lbSQLUser";
            this.lbSQLUser.Size = new System.Drawing.Size(56, 13);
            this.lbSQLUser.TabIndex = 39;
            this.lbSQLUser.Text = "SQL User:";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(353, 37);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(135, 23);
            this.btnRefresh.TabIndex = 38;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // cboDatabase
            // 
            this.cboDatabase.FormattingEnabled = true;
            this.cboDatabase.Location = new System.Drawing.Point(105, 38);
            this.cboDatabase.Name = "cboDatabase";
            this.cboDatabase.Size = new System.Drawing.Size(238, 21);
            this.cboDatabase.Sorted = true;
            this.cboDatabase.TabIndex = 37;
            this.cboDatabase.DropDown += new System.EventHandler(this.cboDatabase_DropDown);
            // 
            // lbDatabase
            // 
            this.lbDatabase.AutoSize = true;
            this.lbDatabase.Location = new System.Drawing.Point(1, 40);
            this.lbDatabase.Name = "lbDatabase";
            this.lbDatabase.Size = new System.Drawing.Size(56, 13);
            this.lbDatabase.TabIndex = 36;
            this.lbDatabase.Text = "Database:";
            // 
            // txSqlServer
            // 
            this.txSqlServer.Location = new System.Drawing.Point(105, 8);
            this.txSqlServer.Name = "txSqlServer";
            this.txSqlServer.Size = new System.Drawing.Size(238, 20);
            this.txSqlServer.TabIndex = 35;
            // 
            // lbSQLServer
            // 
            this.lbSQLServer.AutoSize = true;
            this.lbSQLServer.Location = new System.Drawing.Point(1, 11);
            this.lbSQLServer.Name = "lbSQLServer";
            this.lbSQLServer.Size = new System.Drawing.Size(65, 13);
            this.lbSQLServer.TabIndex = 34;
            this.lbSQLServer.Text = "SQL Server:";
            // 
            // btnInfo
            // 
            this.btnInfo.Location = new System.Drawing.Point(16, 318);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(175, 23);
            this.btnInfo.TabIndex = 38;
            this.btnInfo.Text = "Show Test Results";
            this.btnInfo.UseVisualStyleBackColor = true;
            this.btnInfo.Visible = false;
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "pass");
            this.imageList1.Images.SetKeyName(1, "failure");
            this.imageList1.Images.SetKeyName(2, "info");
            // 
            // olvName
            // 
            this.olvName.AspectName = "name";
            this.olvName.Text = "Licensed Product";
            this.olvName.Width = 172;
            // 
            // olvStatus
            // 
            this.olvStatus.AspectName = "passed";
            this.olvStatus.Text = "Prerequisites";
            this.olvStatus.Width = 121;
            // 
            // olvDetail
            // 
            this.olvDetail.AspectName = "short_detail";
            this.olvDetail.Text = "Detail";
            this.olvDetail.Width = 300;
            // 
            // olvProduct
            // 
            this.olvProduct.AllColumns.Add(this.olvName);
            this.olvProduct.AllColumns.Add(this.olvStatus);
            this.olvProduct.AllColumns.Add(this.olvDetail);
            this.olvProduct.CellEditUseWholeCell = false;
            this.olvProduct.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvName,
            this.olvStatus,
            this.olvDetail});
            this.olvProduct.Cursor = System.Windows.Forms.Cursors.Default;
            this.olvProduct.Location = new System.Drawing.Point(13, 163);
            this.olvProduct.MultiSelect = false;
            this.olvProduct.Name = "olvProduct";
            this.olvProduct.ShowGroups = false;
            this.olvProduct.Size = new System.Drawing.Size(557, 151);
            this.olvProduct.SmallImageList = this.imageList1;
            this.olvProduct.TabIndex = 37;
            this.olvProduct.UseCompatibleStateImageBehavior = false;
            this.olvProduct.View = System.Windows.Forms.View.Details;
            this.olvProduct.Visible = false;
            this.olvProduct.DoubleClick += new System.EventHandler(this.olvProduct_DoubleClick);
            // 
            // Motor
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(584, 409);
            this.Controls.Add(this.panelSQL);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txMachine);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txDomain);
            this.Controls.Add(this.lblDomain);
            this.Controls.Add(this.txAccount);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.olvProduct);
            this.Controls.Add(this.btnInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Motor";
            this.ShowIcon = false;
            this.Text = "Argent Alert Mechanism - Argent Advanced Clustering";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelSQL.ResumeLayout(false);
            this.panelSQL.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.olvProduct)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txAccount;
        private System.Windows.Forms.TextBox txDomain;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.TextBox txMachine;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioCluster;
        private System.Windows.Forms.RadioButton radioFirst;
        private System.Windows.Forms.Panel panelSQL;
        private System.Windows.Forms.TextBox txSqlConfirm;
        private System.Windows.Forms.Label lbSQLConfirm;
        private System.Windows.Forms.CheckBox chkUseTrust;
        private System.Windows.Forms.TextBox txSqlPass;
        private System.Windows.Forms.Label lbSQLPass;
        private System.Windows.Forms.TextBox txSqlAcct;
        private System.Windows.Forms.Label lbSQLUser;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ComboBox cboDatabase;
        private System.Windows.Forms.Label lbDatabase;
        private System.Windows.Forms.TextBox txSqlServer;
        private System.Windows.Forms.Label lbSQLServer;
        private System.Windows.Forms.Button btnInfo;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnQuery;
        private BrightIdeasSoftware.OLVColumn olvName;
        private BrightIdeasSoftware.OLVColumn olvStatus;
        private BrightIdeasSoftware.OLVColumn olvDetail;
        private BrightIdeasSoftware.ObjectListView olvProduct;
    }
}
