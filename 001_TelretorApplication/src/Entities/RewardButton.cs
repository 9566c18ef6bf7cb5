/*
 * Switches a reward button between two looks: unused, with coins shown and the image raised to y
 * 32, and used, with coins hidden and the image at y 0. The state field records which look was
 * last applied.
 */
using DG.Tweening;
using Telretor.Application.Managers;
using Telretor.Entities;
using UnityEngine;
using UnityEngine.EventSystems;
namespace Telretor.Application.Entities {
	public class RewardButton : Entity {
		public GameObject coins;
		public GameObject coinsImage;
		public Node image;
		public bool state;

		public RewardButton() { }

		public void ChangeState(bool used) {
			if(used){
				// The used look lands only after 0.1 s, so an unused call made inside that gap is
				// overwritten when the delay finishes.
				this.Sequence(
					this.Delay(0.1f),
					this.Finish(() => {
						image.transform.localPosition = new Vector3(image.transform.localPosition.x, 0, -1);
						coins.SetActive(false);
						coinsImage.SetActive(false);
						state = true;
					})
				);
			}else {
				image.transform.localPosition = new Vector3(image.transform.localPosition.x, 32, -1);
				coins.SetActive(true);
				coinsImage.SetActive(true);
				state = false;
			}
		}
	}
}
