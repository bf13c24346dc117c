/*
 * Records how far an end point lies from a start point measured at one screen corner, then
 * re-applies that offset at other corners. The constructor maps the corner number onto one of four
 * corner types and picks an axis scaling pair. It then calls Init, which splits the offset into
 * per-axis magnitudes (diff) and +1/-1 senses relative to that corner (dir). Each Rotation call
 * re-signs diff for the target corner, swaps and scales the axes through RotationXY when the
 * corners are adjacent, and clamps the sum to whole values in 0..32767. Rotation only rewrites the
 * target fields, so one instance serves any number of targets.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using MultiMonitorControler.Properties;

namespace Calibration.CabInfo
{
    /// <summary>
    /// ポジションタイプのクラス
    /// </summary>
    internal class PositionTypes
    {
        /// <summary>ポジション左</summary>
        public const int POSITION_LEFT   = 0;
        /// <summary>ポジション右</summary>
        public const int POSITION_RIGHT  = 1;
        /// <summary>ポジション上</summary>
        public const int POSITION_TOP    = 0;
        /// <summary>ポジション下</summary>
        public const int POSITION_BOTTOM = 2;

        /// <summary>ポジション左上</summary>
        public const int POSITION_LEFT_TOP     = 0;
        /// <summary>ポジション右上</summary>
        public const int POSITION_RIGHT_TOP    = 1;
        /// <summary>ポジション左下</summary>
        public const int POSITION_LEFT_BOTTOM  = 2;
        /// <summary>ポジション右下</summary>
        public const int POSITION_RIGHT_BOTTOM = 3;
    }

    /// <summary>
    /// ポジションを方向転換するクラス
    /// </summary>
    internal class PointRotation
    {
        /// <summary>起点を左上とする値</summary>
        private const int POSITION_LEFT_TOP = 0;

        #region コンストラクタ

        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name="_pno">ポイントを判別するNo</param>
        /// <param name="_ptf">始点のポイント</param>
        /// <param name="_dataf">終点のポイント</param>
        /// <param name="_whf">ディスプレイの比率のデータ</param>
        public PointRotation(int _pno, PointF _ptf, PointF _dataf, SizeF _whf)
        {
            // 初期値の代入
            pno   = _pno;
            // The inputs are stored before the ratio is chosen and Init runs, because ratef is
            // computed from whf and Init reads ptf and dataf.
            ptf   = _ptf;
            dataf = _dataf;
            whf   = _whf;
            // _pnoのタイプ
            pType = GetPositionTypes(pno);

            // 比率の算出
            if ((Settings.Default.TestCorrectionRotationWHMode))
            {
                {
                    Trace.WriteLine("TRACE: PointRotation() TestCorrectionRotationWHMode=" + Settings.Default.TestCorrectionRotationWHMode.ToString());
                }

                // The longer side always goes on top, so for positive sizes ratef.X is at least 1
                // and ratef.Y at most 1 in either orientation: 1920x1080 and 1080x1920 both give
                // (1.777..., 0.5625), and equal sides give (1, 1).
                if (whf.Width > whf.Height)
                {
                    ratef = new System.Drawing.PointF((whf.Width / whf.Height),
                                                      (whf.Height / whf.Width));
                }
                else
                {
                    ratef = new System.Drawing.PointF((whf.Height / whf.Width),
                                                      (whf.Width / whf.Height));
                }
            }
            else
            {
                // With the setting off, ratef (1, 1) makes RotationXY a plain axis swap without
                // scaling.
                ratef = new System.Drawing.PointF(1, 1);
            }

            // 初期化
            Init();
        }
        #endregion

        #region プロパティ

        /// <summary>始点POS</summary>
        private int pno
        {
            get;
            set;
        }

        /// <summary>pnoのタイプ</summary>
        private int pType
        {
            get;
            set;
        }

        /// <summary>始点の座標</summary>
        private PointF ptf
        {
            get;
            set;
        }

        /// <summary>終点の座標</summary>
        private PointF dataf
        {
            get;
            set;
        }

        /// <summary>WxH (比率なし)</summary>
        private SizeF whf
        {
            get;
            set;
        }

        /// <summary>WxH (比率あり)</summary>
        private PointF ratef
        {
            get;
            set;
        }

        /// <summary>方向を表すポイント</summary>
        private Point dir
        {
            // Set only by Init. X is +1 when the end point lies toward increasing X from a left
            // corner or decreasing X from a right corner, and Y is +1 toward increasing Y from a
            // top corner or decreasing Y from a bottom one; the other sense gives -1, and a zero
            // offset counts as +1.
            get;
            set;
        }

        /// <summary>始点と終点の差</summary>
        private PointF diff
        {
            // Per-axis offset magnitude, never negative; the signs are kept in dir.
            get;
            set;
        }

        /// <summary>目標位置POS</summary>
        private int pno2
        {
            get;
            set;
        }

        /// <summary>pno2のタイプ</summary>
        private int pType2
        {
            get;
            set;
        }

        /// <summary>始点の座標 (ディスプレイ座標)</summary>
        private PointF ptf2
        {
            get;
            set;
        }
        #endregion

        #region Public関数

        /// <summary>
        ///  回転計算を行う
        /// </summary>
        /// <param name="_pno2">目標位置を判別するNo</param>
        /// <param name="_ptf2">目標位置のポイント</param>
        public PointF Rotation(int _pno2, PointF _ptf2)
        {
            pno2 = _pno2;
            ptf2 = _ptf2;
            // The target number is normalized like pno, so any value outside 0..3 is treated as
            // left-top and the switch below always hits a case.
            pType2 = GetPositionTypes(pno2);
            // 返す値
            PointF ptf2Result = _ptf2;

            // 方向転換の後にプラスとマイナスで減算と加算を指定
            PointF diffs = new PointF(0, 0);
            // Signed offsets are rebuilt for the target corner, keeping each axis's sense relative
            // to that corner's edges. Example: start at left-top with the end at (+10, +5) gives
            // dir (1, 1) and diff (10, 5); for a right-top target, diffs becomes (-10, 5).
            switch (pType2)
            {
                case PositionTypes.POSITION_LEFT_TOP:
                    diffs.X = (0 <= dir.X) ? diff.X : diff.X * (-1);
                    diffs.Y = (0 <= dir.Y) ? diff.Y : diff.Y * (-1);
                    break;
                case PositionTypes.POSITION_RIGHT_TOP:
                    diffs.X = (0 >= dir.X) ? diff.X : diff.X * (-1);
                    diffs.Y = (0 <= dir.Y) ? diff.Y : diff.Y * (-1);
                    break;
                case PositionTypes.POSITION_LEFT_BOTTOM:
                    diffs.X = (0 <= dir.X) ? diff.X : diff.X * (-1);
                    diffs.Y = (0 >= dir.Y) ? diff.Y : diff.Y * (-1);
                    break;
                case PositionTypes.POSITION_RIGHT_BOTTOM:
                    diffs.X = (0 >= dir.X) ? diff.X : diff.X * (-1);
                    diffs.Y = (0 >= dir.Y) ? diff.Y : diff.Y * (-1);
                    break;
            }

            // 補正値 
            diffs = RotationXY(diffs);

            // Calibration画面上の回転
            ptf2Result.X = (System.Single)CastFloat2Ushort(ptf2Result.X + diffs.X, 32767);
            ptf2Result.Y = (System.Single)CastFloat2Ushort(ptf2Result.Y + diffs.Y, 32767);

            return ptf2Result;
        }

        /// <summary>
        /// floatをushortにキャストする
        /// </summary>
        /// <param name="_valuef">float値</param>
        /// <param name="_limit">リミット値</param>
        /// <returns>ushort値を返す</returns>
        public ushort CastFloat2Ushort(float _valuef, ushort _limit)
        {
            // The cast truncates toward zero before any range check, and the checks below replace
            // any result whose input was out of range.
            ushort ret = (ushort)_valuef;
            try
            {
                // Negative input and NaN, for which every comparison is false, take the else
                // branch and become 0; anything above _limit becomes _limit, and exactly _limit is
                // kept.
                if (0 <= _valuef)
                {
                    if (_limit < _valuef)
                    {
                        ret = _limit;
                        Trace.WriteLine("TRACE: CastFloat2Ushort()  _limit=" + _limit.ToString() + " _valuef=" + _valuef.ToString().PadRight(6, ' ') + " overflow");
                    }
                }
                else
                {
                    ret = 0;
                    Trace.WriteLine("TRACE: CastFloat2Ushort()  _limit=" + _limit.ToString() + " _valuef=" + _valuef.ToString().PadRight(6, ' ') + " underflow");
                }
            }
            catch
            {
                // Any exception raised inside the checks, including one from building the trace
                // text, makes the result 0.
                ret = 0;
                Trace.WriteLine("CATCH: CastFloat2Ushort()");
            }
            return ret;
        }
        #endregion

        #region Private関数

        /// <summary>
        /// 比率を回転を行う
        /// </summary>
        /// <param name="_org">値</param>
        /// <returns>結果を返す</returns>
        private PointF RotationXY(PointF _org)
        {
            // ret turns false only when pType is diagonally opposite pType2, so a target at the
            // opposite corner keeps its offset unswapped and unscaled, as the same corner does.
            bool ret = false;

            // 比率を回転するタイミング
            switch (pType2)
            {
                case PositionTypes.POSITION_LEFT_TOP:
                    if (PositionTypes.POSITION_RIGHT_BOTTOM != pType)
                    {
                        ret = true;
                    }
                    break;
                case PositionTypes.POSITION_RIGHT_TOP:
                    if (PositionTypes.POSITION_LEFT_BOTTOM != pType)
                    {
                        ret = true;
                    }
                    break;
                case PositionTypes.POSITION_LEFT_BOTTOM:
                    if (PositionTypes.POSITION_RIGHT_TOP != pType)
                    {
                        ret = true;
                    }
                    break;
                case PositionTypes.POSITION_RIGHT_BOTTOM:
                    if (PositionTypes.POSITION_LEFT_TOP != pType)
                    {
                        ret = true;
                    }
                    break;
            }

            // 比率X,Yを変更
            if (ret && (pType2 != pType))
            {
                // X and Y trade places here, so a 90-degree corner change swaps the axes and
                // scales them by the screen ratio; the same corner keeps them.
                return new PointF(_org.Y * ratef.X, _org.X * ratef.Y);
            }
            // 比率X,Yを変更せず
            return new PointF(_org.X, _org.Y);
        }

        #endregion

        #region init

        /// <summary>
        /// 初期化
        /// </summary>
        private void Init()
        {
            // Offsets are dataf minus ptf. Example on a right-bottom corner: start (100, 100) and
            // end (90, 95) give raw diffs (-10, -5), dir (1, 1) because both axes decrease, and
            // diff (10, 5).
            Point dirs = new Point(0, 0);
            PointF diffs = new PointF(0, 0);
            diffs.X = dataf.X - ptf.X;
            diffs.Y = dataf.Y - ptf.Y;
            switch (pType)
            {
                case PositionTypes.POSITION_LEFT_TOP:
                    dirs.X = (0 > diffs.X) ? -1 : 1;
                    dirs.Y = (0 > diffs.Y) ? -1 : 1;
                    break;
                case PositionTypes.POSITION_RIGHT_TOP:
                    dirs.X = (0 < diffs.X) ? -1 : 1;
                    dirs.Y = (0 > diffs.Y) ? -1 : 1;
                    break;
                case PositionTypes.POSITION_LEFT_BOTTOM:
                    dirs.X = (0 > diffs.X) ? -1 : 1;
                    dirs.Y = (0 < diffs.Y) ? -1 : 1;
                    break;
                case PositionTypes.POSITION_RIGHT_BOTTOM:
                    dirs.X = (0 < diffs.X) ? -1 : 1;
                    dirs.Y = (0 < diffs.Y) ? -1 : 1;
                    break;
            }
            // Magnitudes are kept apart from dir so that Rotation can give them new signs for each
            // target corner.
            diffs.X = (0 > diffs.X) ? diffs.X * (-1) : diffs.X;
            diffs.Y = (0 > diffs.Y) ? diffs.Y * (-1) : diffs.Y;

            //値の格納
            dir = dirs;
            diff = diffs;
        }
        #endregion

        #region 関数
        /// <summary>
        /// PositionNoのタイプを取得する
        /// </summary>
        /// <param name="_pno">_pno</param>
        /// <returns>タイプを返す</returns>
        private int GetPositionTypes(int _pno)
        {
            // Any number other than the four corner values falls back to left-top, so pType and
            // pType2 always hold one of 0..3.
            int ret = PositionTypes.POSITION_LEFT_TOP;
            switch (_pno)
            {
                case PositionTypes.POSITION_LEFT_TOP:
                    ret = PositionTypes.POSITION_LEFT_TOP;
                    break;
                case PositionTypes.POSITION_RIGHT_TOP:
                    ret = PositionTypes.POSITION_RIGHT_TOP;
                    break;
                case PositionTypes.POSITION_LEFT_BOTTOM:
                    ret = PositionTypes.POSITION_LEFT_BOTTOM;
                    break;
                case PositionTypes.POSITION_RIGHT_BOTTOM:
                    ret = PositionTypes.POSITION_RIGHT_BOTTOM;
                    break;
            }
            return ret;
        }
        #endregion
    }
}
