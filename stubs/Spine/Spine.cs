// Stands in for the spine-csharp types the files in src/Spine name (AtlasPage, Event, ExposedList, Skeleton).
namespace Spine
{
	public class AtlasPage { }

	public class Event { }

	public class ExposedList<T> { }

	public class Skeleton { }
}
