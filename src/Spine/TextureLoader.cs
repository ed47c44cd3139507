/*
 * Loader contract that pairs Load for an atlas page path with Unload of a texture object.
 */
using System;

namespace Spine {
	public interface TextureLoader {
		void Load(AtlasPage page, String path);
		void Unload(Object texture);
	}
}
