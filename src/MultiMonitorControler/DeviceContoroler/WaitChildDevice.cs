/*
 * Polls the child devices of one device instance until none reports a nonzero problem code or a
 * time budget runs out. CheckStart builds a fresh DeviceStatusCheck each round, traces every saved
 * child's status, and uses FormSleep to time the check and sleep the rest of the span. Result is 0
 * on success and 1 on timeout.
 */
using System.Diagnostics;   // for Trace/Debug
using System.Windows.Forms;

using MultiMonitorControler.ProcessControler;
using MultiMonitorControler.DeviceInfomation;

namespace MultiMonitorControler.DeviceContoroler
{
	// 指定Deviceのステータスの変化を監視する
	class WaitChildDevice
	{
		public string InstId		{ get; set; }
		public int WaitTotal		{ get; set; }
		public int WaitSpan			{ get; set; }
		public int Result			{ get; set; }

		// constructor
		public WaitChildDevice(string instId, int total, int span)
		{
			InstId		= instId;
			WaitTotal	= total;
			WaitSpan	= span;
			Result		= 0;
		}

		// check start
		public int
		CheckStart()
		{
			Trace.WriteLine("TRACE: WaitChildDevice::CheckStart() in");
			
			int total = WaitTotal;
			int span = WaitSpan;
			// Sleep処理
			FormSleep sleep = new FormSleep(span, 10);
			Result = 0;
			while (0 < total)
			{
				sleep.DifferSet();
				// 子DeviceのSt/Prob/CR表示 & 子Device出力
				DeviceStatusCheck device = new DeviceStatusCheck(InstId);
				// 子Deviceにproblem code==0以外がないかチェックする
				bool check = device.chkChildDevice();
				// 保存子Deviceの分析
				for ( int i = 0; i < device.getSaveChildNum; i++ )
				{
					Trace.WriteLine(
								"TRACE: WaitChildDevice::CheckStart: [" + i.ToString() + "]" +
								" INST:" + device.getSaveChildInst(i) +
								" ST:0x" + device.getSaveChildSt(i).ToString("X8") +
								" PROB:0x" + device.getSaveChildProb(i).ToString("X8") +
								" CR:0x" + device.getSaveChildCr(i).ToString("X8") +
								" CHK:" + device.getSaveChildChk(i).ToString()
								);
				}

				if (check == true)
				{
					break;
				}

				// 命令処理時間の待ち時間を取得
				int differ = sleep.DifferGet();
				// Example: total 5000, span 500 and differ 120 leave total 4500 and sleep 380; a
				// differ of 700 charges 700 and does not sleep.
				if (span < differ)
				{
					if (differ < total)
					{
						total -= differ;
					}
					else
					{
						total = 0;
					}
				}
				else
				{
					Debug.Assert(differ < total,
								"Debug: WaitChildDevice::CheckStart() differ=" + differ.ToString() + " total=" + total.ToString());
					// 待ち時間を計算し待ち処理
					if (span < total)
					{
						total -= span;
					}
					else
					{
						// The last slice is cut to what remains: total 300 with span 500 makes
						// this slice 300 and ends the loop after its sleep.
						span = total;
						total = 0;
					}
					if (0 < (span - differ))
					{
						sleep.Total = (span - differ);
						sleep.SleepStart();
					}
				}
			}
			// 最終的に成功か失敗判定
			Result = (0 < total) ? 0 : 1;
			Trace.WriteLine("TRACE: WaitChildDevice::CheckStart: =" + Result.ToString());
			return Result;
		}
	}

}
