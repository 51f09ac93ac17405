/*
 * Unknown comes first, so it has the value 0 and is the enum's default.
 */
namespace Rendario.Applications.Perseus.Plugin.SEM.Manager.Helpers
{
    public enum MicroscopeType
    {
       Unknown, 
       Magellan, 
       Verios,    
       Helios, 
       Scios,    
        Teneo, 
        Apreo, 
        Volumescope
    }

   

   
}
