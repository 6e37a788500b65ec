/*
 * Converts model materials into business materials and looks materials up by key, either from a
 * material source or from a list that was already built. Failed lookups throw
 * InvalidOperationException rather than returning null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.MaterialDataSource;

namespace Minoza.Model.Specimen
{
    internal static class MaterialUtils
	{
		#region Internal methods

		/// <summary>
		/// Copies each value out of the model material's bounded properties into a new business
		/// material; the model object itself is not changed.
		/// </summary>
		internal static BusinessCore.Specimen.Material ConvertToBusinessMaterial(Model.Specimen.Material modelMaterial)
		{
			return new BusinessCore.Specimen.Material
			{
				Key = modelMaterial.Key.Value,
				LongitudinalWaveVelocity = modelMaterial.LongitudinalWaveVelocityInternal.BoundedValue.Value,
				HasShearVelocity = modelMaterial.HasShearVelocity.Value,
				ShearWaveVelocity = modelMaterial.ShearWaveVelocityInternal.BoundedValue.Value,
				Density = modelMaterial.DensityInternal.BoundedValue.Value,
				LongitudinalWaveAttenuationCoefficient = modelMaterial.LongitudinalWaveAttenuationCoefficientInternal.BoundedValue.Value,
				ShearWaveAttenuationCoefficient = modelMaterial.ShearWaveAttenuationCoefficientInternal.BoundedValue.Value
			};
		}

		/// <summary>
		/// Builds one model material per key, in the order GetKeys yields them. If any key fails to
		/// load, GetMaterial throws and no list is returned.
		/// </summary>
		internal static List<Material> CreateModelMaterials(IMaterialSource materialSource)
		{
			var keys = materialSource.GetKeys();
			var result = new List<Material>();

			foreach (var key in keys)
			{
				var material = GetMaterial(materialSource, key);
				result.Add(material);
			}

			return result;
		}

		internal static Material GetMaterial(IMaterialSource materialSource, string key)
		{
			// TryGet yields a pair whose two items are passed to the Material constructor in
			// order; on failure its error message is appended to the exception text.
			if (!materialSource.TryGet(key, out var businessMaterialWithParent, out var errorMessage))
			{
				throw new InvalidOperationException("Invalid material: " + errorMessage);
			}

			return new Material(businessMaterialWithParent.Item1, businessMaterialWithParent.Item2);
		}

		internal static Material GetMaterial(IReadOnlyList<Material> materials, string key)
		{
			// If keys are duplicated, the first match wins; when nothing matches, the method
			// throws instead of returning null.
			var material = materials.FirstOrDefault(m => m.Key.Value == key);
			
			if (material == null)
            {
				throw new InvalidOperationException("Material not found: " + key);
			}

			return material;
		}

		#endregion
	}
}
