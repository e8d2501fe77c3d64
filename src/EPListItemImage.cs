/*
 * Contract for a list item that supplies display text and an image.
 */
using System.Drawing;

namespace CyvoLix
{
	public interface EPListItemImage
	{
		string Text{ get; }
		Image image { get; }
	}
}
