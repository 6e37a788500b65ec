/*
 * Exposes the model's storage locations to whoever holds the controller.
 */
using Minoza.Model.File;

namespace Minoza.Model {
	public interface IStorageController {
		IModelStorageLocations StorageLocations { get; }
	}
}
