/*
 * Orders DeviceInfo items by their SortStr text, for non-generic sorts such as ArrayList.Sort.
 */
using System;
using System.Collections;

namespace MultiMonitorControler.DeviceInfomation {
    public class SortArrClass : IComparer {
        int IComparer.Compare(Object x, Object y) {
            DeviceInfo dx = (DeviceInfo)x;
            DeviceInfo dy = (DeviceInfo)y;
            return dx.SortStr.CompareTo(dy.SortStr);
        }
    }

}
