/*
 * Base presenter contract: a colour plus property-change notification.
 */
using System.ComponentModel;

namespace BaseUtil.Net.Value.Presentation
{
	public interface IReadOnlyPresenterProperty : INotifyPropertyChanged
	{
		Color Color { get; }
	}
}
