/*
 * Poolable entity with no members beyond its base entity.
 */
using Telretor.Entities;
namespace Telretor.Application.Entities {
	public class UiCoin : Entity, IPoolable {
		public UiCoin() { }
	}
}
