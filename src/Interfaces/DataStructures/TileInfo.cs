/*
 * Adds a tile grid index to plane info. CopyFrom copies the base fields, then clones the other
 * tile's index.
 */
namespace Plugin.SEM.Interfaces.DataStructures
{
    public class TileInfo : PlaneInfo
    {

        public Pair<int> TileIndex { get; set; }


        public void CopyFrom(TileInfo other)
        {
           
            base.CopyFrom(other);
            TileIndex = other.TileIndex.Clone(); 
        }
    }
}
