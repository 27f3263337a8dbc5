/*
 * Lets callers force diagnosis outcomes: while IsVirtualStateOn is true, the board callbacks take
 * their result from IsVirtualError instead of the real probe. The table maps error codes to forced
 * error flags. A code never set reads as no error, and SetItemState inserts or overwrites a code's
 * flag.
 */
using System.Collections.Generic;

namespace SYLAVIO.Diagnosis
{
    public class VirtualDiagnosisManager
    {
        public static bool IsVirtualStateOn = false;//虚拟状态是否打开，这个状态在UI可以设置

        public static Dictionary<int, bool> SettledItemDic = new Dictionary<int, bool>();//自检测中被确定的项目

        public static bool IsVirtualError(int exceptionCode)
        {
            if (SettledItemDic.ContainsKey(exceptionCode))
            {
                return SettledItemDic[exceptionCode];
            }
            return false;
        }

        public static void SetItemState(int exceptionCode, bool isError)
        {
            if (SettledItemDic.ContainsKey(exceptionCode))
            {
                SettledItemDic[exceptionCode] = isError;
            }
            else
            {
                SettledItemDic.Add(exceptionCode, isError);
            }
        }
    }
}
