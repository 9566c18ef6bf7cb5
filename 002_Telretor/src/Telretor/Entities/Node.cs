using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using Telretor.Managers;

namespace Telretor.Entities
{
	/// <summary>
	/// Base of every scene element: a MonoBehaviour that is created and destroyed (shown and hidden,
	/// or taken from and given back to its pool), subscribes to events, and animates itself with
	/// DOTween sequences built from the parts below: Sequence(Scale(...), Delay(1), Finish(...)).
	/// </summary>
	public class Node : MonoBehaviour, ISubscribable
	{
		#region Fields

		[Header("Node settings")]
		public bool disableOnStart;

		public bool isCreated { get; private set; }

		private Pool pool;
		/// <summary>
		/// The slot in its pool; -1 for a node that no pool made.
		/// </summary>
		private int poolIndex = -1;
		private bool pooled = true;

		/// <summary>
		/// The sequences this node started, so that StopTween(name) stops only its own.
		/// </summary>
		private readonly List<Tween> sequences = new List<Tween>();

		#endregion

		#region Constructors

		public Node()
		{
		}

		#endregion

		#region MonoBehaviour

		protected virtual void Awake()
		{
		}

		/// <summary>
		/// A node that nothing has created by its first frame is created, unless it is set to start
		/// disabled or is a pool element, which waits inactive until its pool creates it.
		/// </summary>
		protected virtual void Start()
		{
			if (isCreated == false)
			{
				if (disableOnStart || poolIndex >= 0)
				{
					Destroy(true);
				}
				else
				{
					Create(true);
				}
			}
		}

		protected virtual void OnEnable()
		{
		}

		protected virtual void OnDisable()
		{
		}

		protected virtual void Update()
		{
		}

		protected virtual void FixedUpdate()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnCreate()
		{
		}

		#endregion

		#region Subscriptions

		public virtual void Subscribe()
		{
		}

		public virtual void Unsubscribe()
		{
		}

		#endregion

		#region Create and destroy

		public Node Create()
		{
			return Create(false);
		}

		/// <summary>
		/// Activates the node and runs OnCreate. Creating is immediate either way; the argument is
		/// kept for the callers.
		/// </summary>
		public Node Create(bool immediately)
		{
			isCreated = true;

			gameObject.SetActive(true);

			OnCreate();

			return this;
		}

		public void Destroy()
		{
			Destroy(false);
		}

		/// <summary>
		/// Stops the node's tweens, runs OnDestroy and deactivates it. A created pool element gives
		/// its slot back to the pool, unless the pool itself is clearing it (SetPooled(false)):
		/// immediately, or else once the frame's updates are over, so that a loop over a pool's
		/// elements may destroy them.
		/// </summary>
		public void Destroy(bool immediately)
		{
			if (isCreated && pooled && pool != null)
			{
				if (immediately)
				{
					pool.Destroy(poolIndex);
				}
				else
				{
					Pool from = pool;

					DOTween.Sequence().SetUpdate(true).AppendCallback(() =>
					{
						if (isCreated == false && from.GetActiveElements().Contains(this))
						{
							from.Destroy(poolIndex);
						}
					});
				}
			}

			isCreated = false;

			StopTweens();

			OnDestroy();

			gameObject.SetActive(false);
		}

		/// <summary>
		/// Destroys a Unity object (a component or a game object) as UnityEngine.Object.Destroy
		/// does; without it, Destroy(collider) in a node would be this node's Destroy(bool).
		/// </summary>
		public static new void Destroy(UnityEngine.Object obj)
		{
			UnityEngine.Object.Destroy(obj);
		}

		public void SetPool(Pool pool)
		{
			this.pool = pool;
		}

		public void SetPoolIndex(int index)
		{
			poolIndex = index;
		}

		public void SetPooled(bool pooled)
		{
			this.pooled = pooled;
		}

		public virtual int GetPoolStartElementsCount()
		{
			return 0;
		}

		public virtual void Pause()
		{
			PauseTweens();
		}

		public virtual void Resume()
		{
			ResumeTweens();
		}

		#endregion

		#region Hierarchy

		public string GetName()
		{
			return gameObject.name;
		}

		public void SetName(string name)
		{
			gameObject.name = name;
		}

		public void HideInHierarchy()
		{
			gameObject.hideFlags = HideFlags.HideInHierarchy;
		}

		/// <summary>
		/// worldPositionStays: keep the world position, rotation and scale (true), or the local ones.
		/// </summary>
		public virtual void SetParent(Node parent, bool worldPositionStays = false)
		{
			this.transform.SetParent(parent != null ? parent.transform : null, worldPositionStays);
		}

		#endregion

		#region Position, rotation and scale

		// Positions, rotations and scales are the node's own, in its parent's space.

		public Vector3 GetPosition()
		{
			return transform.localPosition;
		}

		public float GetPositionX()
		{
			return transform.localPosition.x;
		}

		public float GetPositionY()
		{
			return transform.localPosition.y;
		}

		public float GetPositionZ()
		{
			return transform.localPosition.z;
		}

		public void SetPosition(Vector3 position)
		{
			transform.localPosition = position;
		}

		public void SetPosition(double x, double y)
		{
			SetPosition(new Vector3((float)x, (float)y, transform.localPosition.z));
		}

		public void SetPosition(double x, double y, double z)
		{
			SetPosition(new Vector3((float)x, (float)y, (float)z));
		}

		public void SetPositionX(double x)
		{
			SetPosition(x, transform.localPosition.y, transform.localPosition.z);
		}

		public void SetPositionY(double y)
		{
			SetPosition(transform.localPosition.x, y, transform.localPosition.z);
		}

		public void SetPositionZ(double z)
		{
			SetPosition(transform.localPosition.x, transform.localPosition.y, z);
		}

		public float GetRotationY()
		{
			return transform.localEulerAngles.y;
		}

		public void SetRotation(double x, double y, double z)
		{
			transform.localEulerAngles = new Vector3((float)x, (float)y, (float)z);
		}

		public void SetRotationX(double x)
		{
			SetRotation(x, transform.localEulerAngles.y, transform.localEulerAngles.z);
		}

		public void SetRotationY(double y)
		{
			SetRotation(transform.localEulerAngles.x, y, transform.localEulerAngles.z);
		}

		public void SetRotationZ(double z)
		{
			SetRotation(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
		}

		public float GetScale()
		{
			return transform.localScale.x;
		}

		public void SetScale(double scale)
		{
			transform.localScale = new Vector3((float)scale, (float)scale, (float)scale);
		}

		public void SetScaleX(double x)
		{
			transform.localScale = new Vector3((float)x, transform.localScale.y, transform.localScale.z);
		}

		public void SetScaleY(double y)
		{
			transform.localScale = new Vector3(transform.localScale.x, (float)y, transform.localScale.z);
		}

		public void SetScaleZ(double z)
		{
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, (float)z);
		}

		#endregion

		#region Appearance

		public void SetSprite(Sprite sprite)
		{
			if (GetComponent<Image>())
			{
				GetComponent<Image>().sprite = sprite;
			}

			if (GetComponent<SpriteRenderer>())
			{
				GetComponent<SpriteRenderer>().sprite = sprite;
			}
		}

		/// <summary>
		/// name is a texture's path under Resources; an empty name takes the texture off.
		/// </summary>
		public void SetTexture(string name)
		{
			if (GetComponent<Renderer>())
			{
				GetComponent<Renderer>().material.mainTexture = string.IsNullOrEmpty(name) ? null : Resources.Load<Texture>(name);
			}
		}

		/// <summary>
		/// name is a mesh of MeshesManager (Resources/Models).
		/// </summary>
		public void SetMesh(string name)
		{
			GetComponent<MeshFilter>().mesh = MeshesManager.GetMeshByName(name);
		}

		/// <summary>
		/// Colours the UI graphic of this node, or else the material of its renderer.
		/// </summary>
		public void SetColor(Color color)
		{
			if (GetComponent<Graphic>())
			{
				GetComponent<Graphic>().color = color;
			}
			else if (GetComponent<Renderer>())
			{
				GetComponent<Renderer>().material.color = color;
			}
		}

		public Color GetColor()
		{
			if (GetComponent<Graphic>())
			{
				return GetComponent<Graphic>().color;
			}

			if (GetComponent<Renderer>())
			{
				return GetComponent<Renderer>().material.color;
			}

			return UnityEngine.Color.white;
		}

		/// <summary>
		/// The fade is the alpha of the node's colour: 0 is invisible, 1 opaque.
		/// </summary>
		public float GetFade()
		{
			return GetColor().a;
		}

		public void SetFade(double fade)
		{
			Color color = GetColor();

			SetColor(new Color(color.r, color.g, color.b, (float)fade));
		}

		/// <summary>
		/// The fill amount of the node's image, from 0 to 1.
		/// </summary>
		public void SetProgress(double progress)
		{
			GetComponent<Image>().fillAmount = (float)progress;
		}

		/// <summary>
		/// The field of view of the node's camera.
		/// </summary>
		public void SetField(double field)
		{
			GetComponent<Camera>().fieldOfView = (float)field;
		}

		#endregion

		#region Tweens

		/// <summary>
		/// Plays the parts one after another as one sequence of this node. Delay, Finish, Complete,
		/// Name and Loops are not played themselves: they shape the sequence at their place.
		/// </summary>
		public Tween Sequence(params Tween[] tweens)
		{
			Sequence sequence = DOTween.Sequence().SetTarget(this);

			foreach (Tween tween in tweens)
			{
				if (tween.id is Action<Sequence> part)
				{
					tween.Kill();

					part(sequence);
				}
				else
				{
					sequence.Append(tween);
				}
			}

			sequences.RemoveAll(running => running.active == false);
			sequences.Add(sequence);

			return sequence;
		}

		/// <summary>
		/// A part of a Sequence that does its work on the sequence being built.
		/// </summary>
		private static Tween Part(Action<Sequence> part)
		{
			return DOTween.Sequence().SetId(part);
		}

		public Tween Delay(double time)
		{
			return Part(sequence => sequence.AppendInterval((float)time));
		}

		/// <summary>
		/// Runs the callback after the delay, on its own.
		/// </summary>
		public Tween Delay(double time, Action callback)
		{
			return Sequence(Delay(time), Finish(callback));
		}

		/// <summary>
		/// Runs the callback when the sequence reaches this place, once per loop.
		/// </summary>
		public Tween Finish(Action callback)
		{
			return Part(sequence => sequence.AppendCallback(() => callback()));
		}

		/// <summary>
		/// Runs the callback once, when the whole sequence is complete.
		/// </summary>
		public Tween Complete(Action callback)
		{
			return Part(sequence => sequence.OnComplete(() => callback()));
		}

		/// <summary>
		/// Names the sequence, so that StopTween(name) stops it.
		/// </summary>
		public Tween Name(string name)
		{
			return Part(sequence => sequence.SetId(name));
		}

		/// <summary>
		/// Repeats the sequence: loops -1 (the default) repeats it until it is stopped.
		/// </summary>
		public Tween Loops(int loops = -1, LoopType type = LoopType.Restart)
		{
			return Part(sequence => sequence.SetLoops(loops, type));
		}

		public Tween Loops(LoopType type)
		{
			return Loops(-1, type);
		}

		private Tweener Target(Tweener tween)
		{
			return tween.SetTarget(this);
		}

		public Tweener Move(double time, double x, double y = 0, double z = 0)
		{
			return Target(DOTween.To(() => transform.localPosition, position => transform.localPosition = position, new Vector3((float)x, (float)y, (float)z), (float)time));
		}

		public Tweener MoveBy(double time, double x, double y = 0, double z = 0)
		{
			return Target(DOTween.To(() => transform.localPosition, position => transform.localPosition = position, new Vector3((float)x, (float)y, (float)z), (float)time).SetRelative());
		}

		public Tweener Rotate(double time, double x, double y, double z)
		{
			return Target(DOTween.To(() => transform.localEulerAngles, angles => transform.localEulerAngles = angles, new Vector3((float)x, (float)y, (float)z), (float)time));
		}

		public Tweener RotateBy(double time, double x, double y, double z = 0)
		{
			return Target(DOTween.To(() => transform.localEulerAngles, angles => transform.localEulerAngles = angles, new Vector3((float)x, (float)y, (float)z), (float)time).SetRelative());
		}

		public Tweener Scale(double time, double scale)
		{
			return Scale(time, scale, scale, scale);
		}

		public Tweener Scale(double time, double x, double y, double z)
		{
			return Target(DOTween.To(() => transform.localScale, scale => transform.localScale = scale, new Vector3((float)x, (float)y, (float)z), (float)time));
		}

		public Tweener ScaleBy(double time, double scale)
		{
			return Target(DOTween.To(() => transform.localScale, value => transform.localScale = value, new Vector3((float)scale, (float)scale, (float)scale), (float)time).SetRelative());
		}

		public Tweener Fade(double time, double fade)
		{
			return Target(DOTween.To(() => GetFade(), value => SetFade(value), (float)fade, (float)time));
		}

		public Tweener Color(double time, Color color)
		{
			return Target(DOTween.To(() => GetColor(), value => SetColor(value), color, (float)time));
		}

		public Tweener Volume(double time, double volume)
		{
			AudioSource source = GetComponent<AudioSource>();

			return Target(DOTween.To(() => source.volume, value => source.volume = value, (float)volume, (float)time));
		}

		public Tweener Progress(double time, double progress)
		{
			Image image = GetComponent<Image>();

			return Target(DOTween.To(() => image.fillAmount, value => image.fillAmount = value, (float)progress, (float)time));
		}

		public Tweener Field(double time, double field)
		{
			Camera camera = GetComponent<Camera>();

			return Target(DOTween.To(() => camera.fieldOfView, value => camera.fieldOfView = value, (float)field, (float)time));
		}

		public Tweener Value(float time, float from, float to, Action<float> setter)
		{
			return Target(DOTween.To(value => setter(value), from, to, time));
		}

		public Tweener Shake(double time, double strength, int vibrato, int randomness, bool fadeOut)
		{
			return Target(DOTween.Shake(() => transform.localPosition, position => transform.localPosition = position, (float)time, (float)strength, vibrato, randomness, fadeOut));
		}

		public void StopTween(string name)
		{
			foreach (Tween sequence in sequences.ToArray())
			{
				if (sequence.active && name.Equals(sequence.id))
				{
					sequence.Kill();
				}
			}
		}

		public void StopTweens()
		{
			StopTweens(false);
		}

		/// <summary>
		/// complete: jump each tween to its end first, running its callbacks.
		/// </summary>
		public void StopTweens(bool complete)
		{
			DOTween.Kill(this, complete);
		}

		public void PauseTweens()
		{
			DOTween.Pause(this);
		}

		public void ResumeTweens()
		{
			DOTween.Play(this);
		}

		#endregion
	}
}
