/*
 * Lists the choices of image registration method and transform model, and tags each one with a
 * Description string.
 */
using System.ComponentModel;

namespace Plugin.SEM.Datastructures
{
    
    public enum RegistrationAlgorithms
    {
        
        [Description("Turboregistration")]
        Turbo,
        [Description("SIFT features")]
        SIFT
    }

    public enum RegistrationTransformations
    {
        [Description("Translation")]
        Translation,
        [Description("Affine")]
        Affine
    }
}
