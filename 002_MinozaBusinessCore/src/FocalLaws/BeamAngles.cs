/*
 * Internal value pair holding a beam's refracted and skew angles.
 */
namespace Minoza.BusinessCore.FocalLaws
{
	internal struct BeamAngles
	{
		public double Refracted;
		public double Skew;
	}
}
