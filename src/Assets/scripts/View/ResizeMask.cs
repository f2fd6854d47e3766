/*
 * An empty class declaration with no fields or methods.
 */
using System.Net.Mime;
using UnityEngine;

namespace Assets.scripts.View {
	class ResizeMask {
	}
}
