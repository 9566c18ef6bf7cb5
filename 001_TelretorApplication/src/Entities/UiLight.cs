/*
 * Poolable entity with no members beyond its base entity.
 */
using Telretor.Entities;
namespace Telretor.Application.Entities {
	public class UiLight : Entity, IPoolable {
		public UiLight() { }
	}
}
