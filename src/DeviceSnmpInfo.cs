/*
 * Carries one device's readings as SnmpMan.RunSnmp fills them: usage percentages, the outbound
 * value over 1024, disk sizes and the answering version byte. GetMemory formats two decimals; the
 * other getters use the culture's N format.
 */
namespace SnmpLib
{
    public class DeviceSnmpInfo
    {
        public string sModelName;
        public double nMemory;
        public double nBPS;
        public double nCPU;
        public double nHDD;

        public long nFreeSize;
        public long nTotalSize;
        public byte nVER;

        public string GetMemory()
        {
            return string.Format("{0:F2}", nMemory);
        }

        public string GetBPS()
        {
            return string.Format("{0:N}", nBPS);
        }
        public string GetCPU()
        {
            return string.Format("{0:N}", nCPU);
        }
        public string GetHDD()
        {
            return string.Format("{0:N}", nHDD);
        }
    }
}
