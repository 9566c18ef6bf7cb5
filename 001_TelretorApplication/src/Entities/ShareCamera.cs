/*
 * Entity that adds nothing to the base subscribe and unsubscribe behaviour.
 */
using Telretor.Entities;
namespace Telretor.Application.Entities {
	public class ShareCamera : Entity {

		public ShareCamera() { }

		public override void Subscribe() {
			base.Subscribe();
		}

		public override void Unsubscribe() {
			base.Unsubscribe();
		}
	}
}
