/*
 * Tags data with an energy index and an optional depth, and copies both from another instance.
 */
namespace Plugin.SEM.Interfaces.DataStructures
{
    public class EnergyInfo
    {
        public int EnergyIndex { get; set; }

        public double? Depth { get; set; }
        internal void CopyFrom(EnergyInfo other)
        {
            EnergyIndex = other.EnergyIndex;
            Depth = other.Depth ;
        }
    }
}
