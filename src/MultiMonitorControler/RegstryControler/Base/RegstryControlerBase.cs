/*
 * Empty base class for the registry-handling classes; it adds no state or behavior.
 */
namespace MultiMonitorControler.RegstryControler.Base
{
    /// <summary>
    /// レジストリ管理系基本クラス
    /// </summary>
    public class RegstryControlerBase
    {
        public RegstryControlerBase()
        {
        }
    }
}
