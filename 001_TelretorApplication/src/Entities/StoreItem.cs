/*
 * Shows one store item as a character preview and keeps its look in step with the item's state.
 * Create binds the item record and the owning store, builds the body, cap, parts and spinning hat,
 * and paints them in ink colours when the item is available or one flat colour otherwise. A
 * mission update past the item's target, or Buy, switches it to the unlocked look. Mission unlocks
 * also add the item to the store's shared ready list, where it keeps a highlight until clicked.
 * Every click raises a store-wide event that each item handles to clear or keep its own highlight.
 */
using DG.Tweening;
using Telretor.Entities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Telretor.Application.Managers;
using Telretor.Application.Screens;
namespace Telretor.Application.Entities {
	public class StoreItem : Button, IPoolable {
		public Node body;
		public Node hat;
		public Node cap;
		public Node bodyLow;
		public Node drawElement;
		public Node current;
		public Color currentEnable;
		public Color currentDisable;
		public Node bg;
		public Color bgEnable;
		public Color bgDisable;
		public Color bgRandom;
		public Color lockedColor;
		public GameObject hatGo;
		public ItemManager.DBItem itemRef;
		public Material standart;
		public Material vertex;
		public Material finalColor;
		public GameObject[] parts;

		public int sectionIndex;

		public event System.Action onPointerDown;

		public StoreItem() { }

		/// <summary>
		/// True while the item sits in Store.readyItems after a mission unlock and has not been
		/// clicked since.
		/// </summary>
		private bool ready;
		private Store store;

		public override void Subscribe(){
			base.Subscribe();
			Events.StoreItemClick += OnStoreItemClick;
			Events.MissionUpdated += OnMissionUpdated;
		}
		
		public override void Unsubscribe(){
			base.Unsubscribe();
			Events.StoreItemClick -= OnStoreItemClick;
			Events.MissionUpdated -= OnMissionUpdated;
		}

		/// <summary>
		/// Unlocks only once: the LOCKED check plus the unsubscribe below stop a repeat save
		/// or repeat entry in readyItems.
		/// </summary>
		private void OnMissionUpdated(MissionManager.MISSION_TYPE type, int value) {
			// Example: a mission target of 10 and an update value of 12 unlocks the item; an item
			// without bg never unlocks here.
			if(type == itemRef.mission.type && value >= itemRef.mission.value && itemRef.state == ItemManager.ItemState.LOCKED && bg != null) {
				itemRef.state = ItemManager.ItemState.AVAILABLE;
				ItemManager.Save(itemRef, ItemManager.ItemState.AVAILABLE, false);

				Events.OnStoreItemBuy();

				bg.SetColor(bgEnable);

				Color c;
				ColorUtility.TryParseHtmlString(itemRef.inkhex, out c);
				cap.GetComponent<MeshRenderer>().sharedMaterial = vertex;
				cap.GetComponent<Vertex>().SetColor(c);
				drawElement.GetComponent<Vertex>().SetColor(c);
				drawElement.GetComponent<MeshRenderer>().sharedMaterial = vertex;
				bodyLow.GetComponent<MeshRenderer>().sharedMaterial = vertex;
				bodyLow.GetComponent<Vertex>().SetColor(new Color(1f,1f,1f));

				// Body index 0 is a textured marker body; any other index swaps in its own mesh
				// and keeps vertex colours.
				if(itemRef.bodyIndex == 0) {
					body.GetComponent<MeshRenderer>().sharedMaterial = standart;
					body.GetComponent<Vertex>().SetColor(new Color(1f, 1f, 1f));
					body.SetTexture($"Markers/{ itemRef.texture }");
				} else {
					body.SetMesh($"character-body.{itemRef.bodyIndex}");
					body.GetComponent<MeshRenderer>().sharedMaterial = vertex;
				}

				Store.readyItems.Add(this);
				ready = true;

				Events.MissionUpdated -= OnMissionUpdated;
			}
		}

		protected override void OnPointerClick(){
			base.OnPointerClick();
			// While the store blocks input for a random pick, clicks do nothing.
			if(store.randomBlock)
				return;
			// Ready is cleared before the click event is raised, so this item's own click handler
			// does not put back the ready highlight.
			if(ready) {
				Store.readyItems.Remove(this);
				ready = false;
			}
			Events.OnStoreItemClick(this);
			SelectItem();
		}

        protected override void OnPointerDown()
        {
            base.OnPointerDown();
			// Needs a subscriber, as the event is invoked without a null check.
			onPointerDown.Invoke();
        }

        public void RandomSelect() {
			if(bg != null) {
				// Cancels a flash that is still running, so repeated random picks restart from
				// full opacity.
				current.StopTweens(false);
				current.Create(true);
				current.SetColor(bgRandom);
				current.SetFade(1f);
				// Fades the highlight out over 0.25 s, then restores full fade and removes it, so
				// the next Create starts visible.
				current.Sequence(
				current.Fade(0.25f, 0f),
				current.Finish(() => {
					current.SetFade(1f);
					current.Destroy();
				}));
			}
		}

		public void SelectItem() {
			if(bg != null) {
				current.Create(true);
				// Only the AVAILABLE and LOCKED states change colours or raise events; any other
				// state gets just the scale pop below.
				if(itemRef.state == ItemManager.ItemState.AVAILABLE) {
					current.SetColor(currentEnable);
					Events.OnStoreItemSelected(this);
					Events.OnStoreUnlockSelected();
				} else if(itemRef.state == ItemManager.ItemState.LOCKED) {
					current.SetColor(currentDisable);
					Events.OnStoreLockSelected();
				}
				if(itemRef.state == ItemManager.ItemState.AVAILABLE) {
					bg.SetColor(bgEnable);
				} else if(itemRef.state == ItemManager.ItemState.LOCKED) {
					bg.SetColor(bgDisable);
				}
				// Pop: 0.07 s up to 1.2, then 0.05 s back to 1.
				this.Sequence(
					this.Scale(0.07f, 1.2f),
					this.Scale(0.05f, 1f));
			}
		}

		private void OnStoreItemClick(StoreItem item, bool sound = true) {
			// Runs on every item for each click. Ready items keep a highlight in the random
			// colour; other items drop theirs unless they are the one clicked.
			if(current != null) {
				if(ready) {
					current.Create(true);
					current.SetColor(bgRandom);
				} else {
					if(item != this) {
						current.Destroy();
					}
				}
			}
		}
		
		public void Create(Store store, ItemManager.DBItem item, int sectionIndex = 0) {
			this.store = store;
			this.sectionIndex = sectionIndex;
			gameObject.transform.eulerAngles = new Vector3(0, 180, 0);
			itemRef = item;

			// Checks the mission against its current progress, so an item whose target is already
			// met unlocks as soon as it is created.
			if(itemRef.mission.type != MissionManager.MISSION_TYPE.NONE)
				OnMissionUpdated(itemRef.mission.type, MissionManager.missions[itemRef.mission.type].currentValue);

			if(bg != null) {
				if(itemRef.state == ItemManager.ItemState.AVAILABLE) {
					bg.SetColor(bgEnable);
				} else if(itemRef.state == ItemManager.ItemState.LOCKED) {
					bg.SetColor(bgDisable);
				}
			}

			if(body != null) {
				body.SetRotationY(180);
				body.SetMesh($"character-body.{itemRef.bodyIndex}");
				// Only the marker body, index 0, uses a texture and shows the cap; other bodies
				// clear the texture and remove the cap.
				if(itemRef.bodyIndex == 0) {
					body.SetTexture($"Markers/{item.texture}");
					cap.Create(true);
				}else {
					body.SetTexture(string.Empty);
					cap.Destroy();
				}

				foreach(GameObject g in parts) {
					Color c;
					// Each part is tinted with the item's ink colour, parsed from its hex string.
					ColorUtility.TryParseHtmlString(item.inkhex, out c);
					g.GetComponent<Vertex>().SetColor(c);
				}

				// Clears the hat's tweens from an earlier Create before a new spin starts.
				hat.StopTweens(false);
				if(item.hat != null) {
					hat.Create(true);
					hat.GetComponent<MeshRenderer>().material = vertex;
					hat.SetMesh($"{ item.hat }");
					// These two hats use the standard material with their own texture; any other
					// hat keeps the vertex material.
					if(item.hat == "character-decoration-instagramm") {
						hat.GetComponent<MeshRenderer>().sharedMaterial = standart;
						hat.SetTexture($"Hats/character-decoration-instagramm-texture");
					}else if(item.hat == "character-decoration-youtube") {
						hat.GetComponent<MeshRenderer>().sharedMaterial = standart;
						hat.SetTexture($"Hats/character-decoration-youtube-texture");
					}
					// Spins 10 degrees every 0.1 s and adds to the rotation on each loop, without
					// end: 100 degrees a second.
					hat.Sequence(
						hat.RotateBy(0.1f, 0, 10f, 0),
						hat.Loops(-1, LoopType.Incremental)
					);
				} else {
					hat.Destroy();
				}
			}
			// Any state other than AVAILABLE, not only LOCKED, gets the flat locked colour on all
			// five parts.
			if(itemRef.state == ItemManager.ItemState.AVAILABLE) {
				Color c;
				ColorUtility.TryParseHtmlString(itemRef.inkhex, out c);
				cap.GetComponent<MeshRenderer>().sharedMaterial = vertex;
				cap.GetComponent<Vertex>().SetColor(c);
				drawElement.GetComponent<Vertex>().SetColor(c);
				drawElement.GetComponent<MeshRenderer>().sharedMaterial = vertex;
				bodyLow.GetComponent<MeshRenderer>().sharedMaterial = vertex;
				bodyLow.GetComponent<Vertex>().SetColor(new Color(1f,1f,1f));
				if(itemRef.bodyIndex == 0) {
					body.GetComponent<MeshRenderer>().sharedMaterial = standart;
					body.GetComponent<Vertex>().SetColor(new Color(1f, 1f, 1f));
					body.SetTexture($"Markers/{itemRef.texture}");
				}else {
					body.GetComponent<MeshRenderer>().sharedMaterial = vertex;
				}
			} else {
				body.GetComponent<MeshRenderer>().sharedMaterial = finalColor;
				hat.GetComponent<MeshRenderer>().sharedMaterial = finalColor;
				cap.GetComponent<MeshRenderer>().sharedMaterial = finalColor;
				drawElement.GetComponent<MeshRenderer>().sharedMaterial = finalColor;
				bodyLow.GetComponent<MeshRenderer>().sharedMaterial = finalColor;

				cap.GetComponent<Vertex>().SetColor(lockedColor);
				drawElement.GetComponent<Vertex>().SetColor(lockedColor);
				bodyLow.GetComponent<Vertex>().SetColor(lockedColor);
				body.GetComponent<Vertex>().SetColor(lockedColor);
				hat.GetComponent<Vertex>().SetColor(lockedColor);
			}
		}

		public void Buy() {
			Color c;
			ColorUtility.TryParseHtmlString(itemRef.inkhex, out c);
			cap.GetComponent<MeshRenderer>().sharedMaterial = vertex;
			cap.GetComponent<Vertex>().SetColor(c);
			drawElement.GetComponent<Vertex>().SetColor(c);
			drawElement.GetComponent<MeshRenderer>().sharedMaterial = vertex;
			bodyLow.GetComponent<MeshRenderer>().sharedMaterial = vertex;
			bodyLow.GetComponent<Vertex>().SetColor(new Color(1f, 1f, 1f));
			if(itemRef.bodyIndex == 0) {
				body.GetComponent<MeshRenderer>().sharedMaterial = standart;
				body.GetComponent<Vertex>().SetColor(new Color(1f, 1f, 1f));
				body.SetTexture($"Markers/{itemRef.texture}");
			} else {
				body.SetMesh($"character-body.{itemRef.bodyIndex}");
				body.GetComponent<MeshRenderer>().sharedMaterial = vertex;
			}

			// Set before SelectItem, so SelectItem takes the available branch and raises the
			// selected events.
			itemRef.state = ItemManager.ItemState.AVAILABLE;
			SelectItem();
			if(itemRef.hat != null) {
				hat.GetComponent<MeshRenderer>().material = vertex;
				hat.SetMesh($"{ itemRef.hat }");
				if(itemRef.hat == "character-decoration-instagramm") {
					hat.GetComponent<MeshRenderer>().sharedMaterial = standart;
					hat.SetTexture($"Hats/character-decoration-instagramm-texture");
				} else if(itemRef.hat == "character-decoration-youtube") {
					hat.GetComponent<MeshRenderer>().sharedMaterial = standart;
					hat.SetTexture($"Hats/character-decoration-youtube-texture");
				}
				// Stops an earlier spin first, so only one runs.
				hat.StopTweens(false);
				hat.Sequence(
					hat.RotateBy(0.1f, 0, 10f, 0),
					hat.Loops(-1, LoopType.Incremental)
				);
			}
		}
	}
}
