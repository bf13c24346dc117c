/*
 * Pairs four rotation step indices with their angles: step n in RotationDegType matches n × 90
 * degrees in RotationDegTypeValue.
 */
namespace MultiMonitorControler
{
    public enum RotationDegType : int
    {
        RotationDegType0   = 0,
        RotationDegType1 = 1,
        RotationDegType2 = 2,
        RotationDegType3 = 3
    }
    public enum RotationDegTypeValue : int
    {
        RotationDegTypeValue0 = 0,
        RotationDegTypeValue1 = 90,
        RotationDegTypeValue2 = 180,
        RotationDegTypeValue3 = 270
    }
}
