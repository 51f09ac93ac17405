/*
 * Identifies an image plane by tileset GUID, energy information and cut index. CopyFrom gives the
 * target a new EnergyInfo instead of sharing the source's, and it throws if the source's
 * EnergyInfo is null.
 */
using System;

namespace Plugin.SEM.Interfaces.DataStructures
{
    public class PlaneInfo 
    {
        public Guid TilesetGuid { get; set; }

        public EnergyInfo EnergyInfo { get; set; }

        public int CutIndex { get; set; }


        public void CopyFrom(PlaneInfo other)
        {
            TilesetGuid = other.TilesetGuid;
            EnergyInfo = new EnergyInfo();
            EnergyInfo.CopyFrom(other.EnergyInfo);
            CutIndex = other.CutIndex;
        }
    }
}
