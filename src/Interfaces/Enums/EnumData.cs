/*
 * Defines the acquisition, job, material and aligning options. AcquisitionOrder is marked
 * obsolete, so any use raises a compiler warning that names its replacement.
 */
using System;
using System.ComponentModel;

namespace Plugin.SEM.Interfaces.Enums
{
	#region AcquisitionOrder

	public enum AcquisitionType
	{
		Beam
	}

	[Obsolete("Replaced with Maps.Plugins.DataTypes.TileAcquisitionOrder")]
	public enum AcquisitionOrder
	{
		[Description("Enum_TileAcquisitionOrder_Raster")]
		Raster,
		[Description("Enum_TileAcquisitionOrder_Serpentine")]
		Serpentine,
		[Description("Enum_TileAcquisitionOrder_SpiralOut")]
		SpiralOut,
		[Description("Enum_TileAcquisitionOrder_SpiralIn")]
		SpiralIn
	}

	#endregion

	#region JobType

	public enum JobType
	{
		MAPS,
		SBFI
	}

	#endregion

	#region MaterialType

	public enum MaterialType
	{
		AZDensityCurve
	}

	#endregion

	/// <summary>
	/// The values are powers of two, so flags can be combined, and Aligning | Local has the value
	/// 5.
	/// </summary>
	[Flags]
	public enum AligningType
	{
		Aligning = 1,
		Brief = 2,
		Local = 4,
		Once = 8,
		SelectedTiles = 16
	}
}
