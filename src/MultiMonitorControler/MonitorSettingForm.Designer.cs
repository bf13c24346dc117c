using System.Diagnostics;

namespace MultiMonitorControler
{
    public class MonitorSettingForm : MultiMonitorControler.Panels.BaseForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel monitorPanel;
        
        //!< display infomation received from system
        private TPSettingData Display;

        private System.Collections.ArrayList dsiArr;          //<! irregular display area information
        private int[] tpIDs;          //<! TP ID

        private MultiMonitorControler.Control.DisplayObject[] displays;
        private MultiMonitorControler.Forms.DisplaySettingForm frmDispSetting;

        private int[] tmpMirrorLR;     //!< Mirror setting information
        private int[] tmpMoniL;     //!< monitor ID
        private int[] tmpMoniR;     //!< monitor ID

        private MultiMonitorControler.Control.PanelDisplay pnlMain;
		
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		
        #region Windows Form Designer generated code
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitorSettingForm));
        	this.label1 = new System.Windows.Forms.Label();
            this.monitorPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // monitorPanel
            //
            this.monitorPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.monitorPanel, "monitorPanel");
            this.monitorPanel.Name = "monitorPanel";
            //
            // MonitorSettingForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.monitorPanel);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MonitorSettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public MonitorSettingForm()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

			// 画面の初期化
			this.initialization(this);
            
            // 変数初期化
            this.dsiArr = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Make the PanelDisplay
        /// </summary>
		private void CreatePanelDisplay()
		{
			if (pnlMain != null) {
				this.Controls.Remove(pnlMain);
				pnlMain.Dispose();
				pnlMain = null;
			}
			
			pnlMain = new MultiMonitorControler.Control.PanelDisplay();
			pnlMain.BackColor = System.Drawing.SystemColors.ControlText;
			pnlMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			pnlMain.Size = new System.Drawing.Size(this.monitorPanel.Size.Width,
				this.monitorPanel.Size.Height);
			pnlMain.Location = new System.Drawing.Point(
				this.monitorPanel.Location.X, 
				this.monitorPanel.Location.Y);
			this.Controls.Add(pnlMain);
			// Added last, it would sit behind monitorPanel, which marks its place.
			pnlMain.BringToFront();
		}

        /// <summary>
        /// screen initialization processing
        /// </summary>
        /// <returns>Y: success, N: failed</returns>
        public override bool FormShow()
        {
        	setFormState = true;
            try {
	            // Make the PanelDisplay
	            CreatePanelDisplay();
	
	            // create display setting form
				frmDispSetting = new MultiMonitorControler.Forms.DisplaySettingForm();
				
				// mode 1は初期化時、0は再表示
				int mode=1;
				DisplayDataEntry(mode);
			}
			catch {
				Trace.WriteLine("CATCH: MonitorSettingForm::FormShow");
				return false;
			}
			finally {
				setFormState = false;
			}
            return true;
        }

        /// <summary>
        /// Monitor ID duplication check
        /// </summary>
        /// <returns>true : Monitor ID duplication</returns>
        public override bool MissmatchMonitorID()
        {
            bool rCode=false;
            try {
                rCode =  Display.chkDuplicate();
            } catch {
                rCode=false;
            }
			Trace.WriteLine("TRACE: MonitorSettingForm::MissmatchMonitorID()=" + rCode.ToString());
            return rCode;
        }

        /// <summary>
        /// display monitor ID
        /// </summary>
		/// <param name="mode">initial=1, re-open=0</param>
        /// <returns>execute result=0</returns>
        private int DisplayDataEntry(int mode)
        {
            int rCode = 0;
        	            
			Display = new TPSettingData();
			Display.UPDATE();
			
			// get monitor area maximum & minimum value
			this.pnlMain.MaxX = Display.RectX_Max(this.pnlMain.MaxX);
			this.pnlMain.MinX = Display.RectX_Min(this.pnlMain.MinX);
			this.pnlMain.MaxY = Display.RectY_Max(this.pnlMain.MaxY);
			this.pnlMain.MinY = Display.RectY_Min(this.pnlMain.MinY);

			if (0 < Display.Count) {
				// initial the array list
				tpIDs = new int[Display.Count];
				
				// initial the monitor display controls
				displays = new MultiMonitorControler.Control.DisplayObject[Display.Count];
				
				// initial the mirror valiables
				tmpMirrorLR=new int[Display.Count];
				tmpMoniL=new int[Display.Count];
				tmpMoniR=new int[Display.Count];
			}
			
			// Get the device service list
			MultiMonitorControler.DeviceInfomation.DeviceList list = new MultiMonitorControler.DeviceInfomation.DeviceList(MultiMonitorControler.DeviceInfomation.DeviceInfoTypes.DRIVERS_TO_STATUS_LIST, 0, null);
			
			// set the display control OBJECTs
			MultiMonitorControler.Control.DisplayObject obj;

			// set up mirror setting value
			for (int indexMoni = 0; indexMoni < Display.Count; indexMoni++) {
				// get the mirror setting
				tmpMirrorLR[indexMoni]=0;
				tmpMoniL[indexMoni]=0;
				tmpMoniR[indexMoni]=0;
				
				if (Display.digimonInfos(indexMoni,0).typeMirr != 0 ) {
					tmpMirrorLR[indexMoni] = 3;
					tmpMoniL[indexMoni]=Display.getMoniID(indexMoni,0);

					// 複製表示先 = *Rであるか
					for(int indexSub=1; indexSub < Display.duplicationCount(indexMoni); indexSub++) {
						string strMyself  = Display.displayInfos(indexMoni,0).DeviceName;
						string strOpponent= Display.displayInfos(indexMoni,indexSub).DeviceName;
						if (Misc.CompareStringToUpper(strMyself, strOpponent) )	{
							tmpMoniR[indexMoni]=Display.getMoniID(indexMoni,indexSub);
							break;
						}
					}
				}
			}
			
			// 画面に設定された TPINFO を反映する
			for (int indexMoni = 0; indexMoni < Display.Count; indexMoni++) {

				// add new DispObj as MonitorSettingForm.Controls
				displays[indexMoni] = new MultiMonitorControler.Control.DisplayObject(pnlMain,
					tmpMirrorLR[indexMoni],
					tmpMoniL[indexMoni],
					tmpMoniR[indexMoni]);
				obj = displays[indexMoni];	

				// set monitor information	
				// 表示領域取得
				obj.DisplayInfo = Display.displayInfos(indexMoni,0);

				// ディスプレイ領域取得
				obj.DisplayRect = Display.displayRects(indexMoni,0);
			
				// モニター情報取得
				obj.PhysicalMonitor = Display.monitors(indexMoni,0);
	
				// デジぽん読み取り情報取得
				obj.DigimonInfo = Display.digimonInfos(indexMoni,0);

				// デバイスサービス情報取得
				obj.DevService_Key = Display.getKey(indexMoni,0);
				obj.DevService_RegFile = Display.getRegFile(indexMoni,0);
				obj.DevService_Port = Display.getPort(indexMoni,0);
				obj.DevService_MoniID = Display.getMoniID(indexMoni,0);
				obj.DevService_Entry = Display.getEntryChk(indexMoni,0);
			
				// 接続タッチパネル取得(複数登録をサポート)
				for (int indexSub = 0; indexSub < Display.duplicationCount(indexMoni); indexSub++) {
					if (0 < Display.digimonInfos(indexMoni, indexSub).touchInst.Length) {
						obj.TPNames = obj.TPNames + Display.digimonInfos(indexMoni, indexSub).touchInst + System.Environment.NewLine;
					}
				}

				// 番号取得
				obj.EntryNo = indexMoni+1;

				// 初期値再起動フラグ=OFF
				obj.DevRestart = false;

				// 初期値登録完了フラグ=OFF
				obj.DevInfoHit = false;
				
				// デバイスインスタンスIDがあるか調べる
				if (0 < obj.DevService_Key.Length) {
					for (int indexEntry = 0; indexEntry < list.getNumber(); indexEntry++) {
						string strEntry = obj.DevService_Key.Replace('#', '\\');
						string strList = list.getInstId(indexEntry).Replace('#', '\\');
						if (Misc.CompareStringToUpper(strEntry, strList)) {
							obj.DevInfoHit=true;
							break;
						}
					}
				}

				obj.TpID = obj.DevService_MoniID;
				obj.RegFName = obj.DevService_RegFile;

				obj.Show();
			
				// Add the event handle
				obj.Click += new System.EventHandler(this.onDisplayClick);
				obj.Paint += new System.Windows.Forms.PaintEventHandler(this.onPaint);
			}

            return rCode;
        }
        
        /// <summary>
        /// update the monitor ID of the selected display
        /// </summary>
        /// <param name="_d">selected object</param>
        /// <returns>&lt;true: success, &lt;false: failed</returns>
        private bool updateMoniID(MultiMonitorControler.Control.DisplayObject _d)
        {
        	int ErrorCount=0;
        	for(int i=0; i < Display.Count; i++) {
                // メッセージポンプ(進捗状況の表示)
                System.Windows.Forms.Application.DoEvents();

				bool flagEntry=false;

				// モニター番号が同じ表示機を探す
				if(Misc.CompareStringToUpper(_d.DigimonInfo.monitorSymbol, this.displays[i].DigimonInfo.monitorSymbol )) {
					
					// 先頭表示をチェックする
					if (this.displays[i].DevService_MoniID != this.displays[i].TpID)		{ 
							Trace.WriteLine("TRACE: MonitorSettingForm::checkNoModify modify top");
							flagEntry=true;
					}
					else {
						// 複製表示をチェックする
						for(int j=1; j<Display.duplicationCount(i); j++)	{
	            			// メッセージポンプ(進捗状況の表示)
	                		System.Windows.Forms.Application.DoEvents();
							if (Display.getKey(i, j).Length == 0) continue;
							if (this.displays[i].TpID != Display.getMoniID(i,j)) {
								Trace.WriteLine("TRACE: MonitorSettingForm::checkNoModify duplication menber");
								flagEntry=true;
								break;
							}
						}
					}
				
					if(flagEntry)	{
						// レジストリの書換
						for(int j=0; j<Display.duplicationCount(i); j++)	{
							// メッセージポンプ(進捗状況の表示)
							System.Windows.Forms.Application.DoEvents();
	
							// デバイスサービスキーのチェック(アンマッチャ切るぽん対策)
							if (Display.getKey(i,j).Length==0) continue;
							
							MultiMonitorControler.RegstryAccess.DriverRegAccess tchReg = 
								new MultiMonitorControler.RegstryAccess.DriverRegAccess(Display.getKey(i,j));

							// レジストリ（モニタID）
							tchReg.MoniIDEntry=this.displays[i].TpID;
							
							// 設定値が保存されているか確認
							int	moniReg=tchReg.MoniIDEntry;
							if (this.displays[i].TpID != moniReg) {
								ErrorCount++;
							}
							else {
								Display.setMoniID(i,j, this.displays[i].TpID);
								this.displays[i].TpIDNew=this.displays[i].TpID;
								this.displays[i].DevService_MoniID=this.displays[i].TpID;
								this.displays[i].DevRestart=true;
							}
															
							// タッチパネルドライバ送信
							string strPath = Display.getKey(i,j);
							strPath = strPath.Replace('#', '\\');
							
							// ドライバ情報構造体クラス
							Calibration.DriverCommunication.TouchDevice driver = 
								new Calibration.DriverCommunication.TouchDevice(strPath);

							if (driver.Start()) {
								if (driver.SendChangeMonitorId( (char)this.displays[i].TpID )==false) {
									ErrorCount++;
								}
								driver.Finish();
							} else {
								ErrorCount++;
							}
						}
					}
	            }
            }
            	
            if (0 != ErrorCount) {
	            string	msg="";
	            msg+=Properties.Resources.FailedToSaveTheChangeOfMonitorID + "\n";
	            msg+="\n";
	            msg+=Properties.Resources.PleaseRestartTheSettingTool + "\n";
	            System.Windows.Forms.MessageBox.Show( msg, Properties.Resources.TITLE_MonitorIDSetting,
	                System.Windows.Forms.MessageBoxButtons.OK,
	                System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }
            
            return true;
        }

        #region The event handle of DisplayObject

        /// <summary>
        /// event paint
        /// </summary>
        /// <param name="sender">instance of DisplayObject</param>
        /// <param name="e">event argument</param>
        private void onPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        	try {
		    	MultiMonitorControler.Control.DisplayObject disp = (MultiMonitorControler.Control.DisplayObject)sender;

		        if (0 < disp.strTpID.Length) {
		        	// タッチパネル名
				    string s=disp.strTpID;
				    
				    // 左右対称の label で描画
				    System.Drawing.RectangleF rect = new System.Drawing.RectangleF(
				    	disp.lblID.Left, disp.lblID.Top, disp.lblID.Width, disp.lblID.Height);
				    System.Drawing.StringFormat sft = new System.Drawing.StringFormat();
					sft.LineAlignment = System.Drawing.StringAlignment.Center;
				    if (1 == disp.mirrorLR ) {
				    	sft.Alignment = System.Drawing.StringAlignment.Far;
				    	s = disp.strTpID;
				    } else {
				    	if (2 == disp.mirrorLR ) {
						    	sft.Alignment = System.Drawing.StringAlignment.Near;
						    	s = disp.strTpID;
						    } else {
						    	sft.Alignment = System.Drawing.StringAlignment.Center;
						    }
				    }
				    
				    // モニタ番号の文字を描画する
					System.Drawing.Graphics	graphics = e.Graphics;
					System.Drawing.Font font = new System.Drawing.Font(disp.Font.FontFamily, disp.emSize, System.Drawing.FontStyle.Bold);
					graphics.DrawString(s, font, System.Drawing.Brushes.Black, rect, sft);
					font.Dispose();
					sft.Dispose();
		        }
        	} catch {
				Trace.WriteLine("CATCH: MonitorSettingForm::onPaint");
        	}
        }

        /// <summary>
        /// クリック処理
        /// </summary>
        /// <param name="sender">クリックされたインスタンス</param>
        /// <param name="e">イベント引数</param>
        private void onDisplayClick(object sender, System.EventArgs e)
        {
        	// 多重起動確認
        	if (getFormState) return;
        	
        	setFormState = true;
        	try {
	        	MultiMonitorControler.Control.DisplayObject disp = (MultiMonitorControler.Control.DisplayObject)sender;            
	            MultiMonitorControler.Control.DisplayObject obj = this.displays[disp.EntryNo-1];
	            
	            // 枠の色変え（選択）
	            foreach (MultiMonitorControler.Control.DisplayObject dsp in this.displays) {
	                dsp.BorderStyle = System.Windows.Forms.BorderStyle.None;
	            }

	            // 設定書換
				this.frmDispSetting.setData(obj, this.Display.Count, obj.TpID);
				this.frmDispSetting.changeSelect=false;
				this.frmDispSetting.changeCancel = true;
				{
					if (Properties.Settings.Default.TestMonitorPosition) {
					    // 選択モニター位置に表示する確認枠
						MultiMonitorControler.Forms.Form1 frmSelectView = new MultiMonitorControler.Forms.Form1(
							obj.DisplayRect.left, obj.DisplayRect.top, obj.DisplayRect.right, obj.DisplayRect.bottom);
					    
					    frmSelectView.Show();
						
						this.frmDispSetting.ShowDialog();						
						
						frmSelectView.Close();
					} else {
						this.frmDispSetting.ShowDialog();						
					}					
					
					// 変更確認
					if (!frmDispSetting.changeCancel) {
						updateMoniID(obj);
					}
				}
        	}
			catch {
				Trace.WriteLine("CATCH: MonitorSettingForm::onDisplayClick");
			}
			finally {
				setFormState = false;
			}
        }
        #endregion
    }
}
