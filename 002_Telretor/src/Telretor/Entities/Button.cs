/*
 * Pointer-driven button built on Node, where press and release toggle a held flag and most
 * reactions also require the button to be interactable. Each accepted event can raise a shared
 * static Events notification unless disableStaticHandlers is set, then invokes the button's own
 * UnityEvent, swaps the sprite and plays a scale tween under one shared tween name. While pressed,
 * direct children are shifted by contentOffset, and the first exit or release shifts them back.
 * Enter, exit and the per-frame move callback only run between press and release.
 */
using Telretor.Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using System;

namespace Telretor.Entities
{
  public class Button : Node, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler
  {
    [Tooltip ("If toggled, then handlers which subscribed as to default button will not react to static events")]
    public bool disableStaticHandlers;

    [HideInInspector]
    public bool useCustomSounds;

    [HideInInspector]
    public Reference pointerDownSound;

    [HideInInspector]
    public Reference pointerUpSound;

    [HideInInspector]
    public Reference pointerClickSound;

    /// <summary>
    /// True from pointer down until pointer up, whether or not the button is interactable; enter
    /// and exit react only while it is true, and Update calls OnMove every frame while it is true.
    /// </summary>
    protected bool active = false;

    [Header ("Button settings")]
    protected bool interactable = true;
    
    [SerializeField]
    protected bool isDependentContent = true;

    [Header ("Button references")]
    public ButtonSprites buttonSprites;
    public ButtonScale buttonScale;

    [Header ("Button events")]
    [SerializeField]
    protected UnityEvent pointerClick;
    [SerializeField]
    protected UnityEvent pointerUp;
    [SerializeField]
    protected UnityEvent pointerDown;
    [SerializeField]
    protected UnityEvent pointerMove;

    /// <summary>
    /// A null entry means that event swaps no sprite, except exit and up, which fall back to
    /// onEnabled.
    /// </summary>
    [Serializable] public struct ButtonSprites
    {
      public Sprite onPointerEnter;
      public Sprite onPointerExit;
      public Sprite onPointerDown;
      public Sprite onPointerUp;
      public Sprite onPointerClick;
      public Sprite onSelect;
      public Sprite onDisabled;
      public Sprite onEnabled;
    }

    /// <summary>
    /// A scale of 0 means that event plays no scale tween; time is passed along with scale to
    /// Scale.
    /// </summary>
    [Serializable] public struct ButtonScaleParameter
    {
      public double scale;
      public double time;
    }

    [Serializable] public struct ButtonScale
    {
      public ButtonScaleParameter onPointerEnter;
      public ButtonScaleParameter onPointerExit;
      public ButtonScaleParameter onPointerDown;
      public ButtonScaleParameter onPointerUp;
      public ButtonScaleParameter onPointerClick;
      public ButtonScaleParameter onSelect;
    }

    [SerializeField]
    protected Vector3 contentOffset;
    /// <summary>
    /// Marks that the press offset is applied, so an exit followed by a release restores the
    /// children only once.
    /// </summary>
    private bool isContentMoved;

    /// <summary>
    /// Unset up and exit sprites default to the starting sprite, and onEnabled is always replaced
    /// by it, even if set in the inspector. With both an Image and a SpriteRenderer present, up and
    /// exit keep the Image's sprite and onEnabled ends up with the SpriteRenderer's.
    /// </summary>
    protected override void Awake ()
    {
      base.Awake ();

      if (GetComponent<Image> () != null)
      {
        if (buttonSprites.onPointerUp == null) buttonSprites.onPointerUp = GetComponent<Image>().sprite;
        if (buttonSprites.onPointerExit == null) buttonSprites.onPointerExit = GetComponent<Image>().sprite;
        buttonSprites.onEnabled = GetComponent<Image>().sprite;
      }

      if (GetComponent<SpriteRenderer> () != null)
      {
        if (buttonSprites.onPointerUp == null) buttonSprites.onPointerUp = GetComponent<SpriteRenderer>().sprite;
        if (buttonSprites.onPointerExit == null) buttonSprites.onPointerExit = GetComponent<SpriteRenderer>().sprite;
        buttonSprites.onEnabled = GetComponent<SpriteRenderer>().sprite;
      }
    }

    /// <summary>
    /// Every sprite set through here is also stored as onEnabled, so hover and press sprites become
    /// the fallback for exit, up and EnableInteractions. After a press with onPointerDown set,
    /// onEnabled holds the pressed sprite until the next swap.
    /// </summary>
    public void SetSprite (Sprite sprite)
    {
      buttonSprites.onEnabled = sprite;
      GetComponent <Node> ().SetSprite (sprite);
    }

    protected override void OnCreate ()
    {
      base.OnCreate ();
      
      // A created button starts unpressed, so enter and exit are ignored until a press.
      active = false;
    }

    protected override void OnDestroy ()
    {
      base.OnDestroy ();
    }

    public void OnPointerEnter (PointerEventData e)
    {
      // Enter and exit are handled only while the pointer is held after a press on this button,
      // such as when dragging off and back on.
      if (active && interactable)
      {
        OnPointerEnter ();
      }
    }

    public void OnPointerExit (PointerEventData e)
    {
      if (active && interactable)
      {
        OnPointerExit ();
      }
    }

    public void OnPointerDown (PointerEventData e)
    {
      // Set before the interactable check, so a held non-interactable button still counts as
      // pressed and its release still clears the flag.
      active = true;
      
      if (interactable)
      {
        if (!disableStaticHandlers)
        {
          // The static event is raised before this button's own UnityEvent, sprite and scale
          // handling.
          Events.OnButtonDown ();
        }

        OnPointerDown ();
      }
    }

    public void OnPointerUp (PointerEventData e)
    {
      active = false;
      
      if (interactable)
      {
        if (!disableStaticHandlers)
        {
          Events.OnButtonUp ();
        }

        OnPointerUp ();
      }
      else if (isDependentContent && isContentMoved)
      {
        // Interactions disabled while held: the content that the press moved still goes back.
        MoveContent(-contentOffset);
        isContentMoved = false;
      }
    }


    /// <summary>
    /// Click does not check active; Unity sends it after the release, when active is already false.
    /// </summary>
    public void OnPointerClick (PointerEventData e)
    {
      if (interactable)
      {
        if (!disableStaticHandlers)
        {
          Events.OnButtonClicked ();
        }

        OnPointerClick ();
      }
    }

    /// <summary>
    /// Called from Update every frame while pressed, so pointerMove fires on each frame of a hold
    /// and not only when the pointer moves.
    /// </summary>
    public void OnMove ()
    {
      if (interactable)
      {
        OnPointerMove ();
      }
    }
    public void OnSelect (BaseEventData e)
    {
      if (interactable)
      {
        OnSelect ();
      }
    }

    protected virtual void OnPointerEnter ()
    {
      OnPointerEnterSprites ();
      OnPointerEnterScale ();
    }

    protected virtual void OnPointerExit ()
    {
      OnPointerExitSprites ();
      OnPointerExitScale ();
      
      // Restores the children when the pointer leaves while held, so the later release skips the
      // restore.
      if (isDependentContent && isContentMoved) {
        MoveContent(-contentOffset);
        isContentMoved = false;
      }
    }

    protected virtual void OnPointerDown ()
    {
      if (pointerDown != null)  {
        pointerDown.Invoke ();
      }
      OnPointerDownSprites ();
      OnPointerDownScale ();
      
      // Each press applies the offset, and the first exit or release undoes it. With an offset of
      // (0,-4,0), the children move 4 units down, and the restore adds (0,4,0).
      if (isDependentContent) {
        MoveContent(contentOffset);
        isContentMoved = true;
      }
    }
    
    private void MoveContent (Vector3 offset)
    {
      // Only direct children move, and grandchildren follow their parents; the offset is in this
      // transform's local space.
      foreach (Transform child in transform)
      {
        Vector3 pos = child.localPosition;
        pos +=offset;
        child.localPosition = pos;
      }
    }

    protected virtual void OnPointerUp ()
    {
      if (pointerUp != null) {
        pointerUp.Invoke ();
      }
      OnPointerUpSprites ();
      OnPointerUpScale ();

      if (isDependentContent && isContentMoved) {
        MoveContent(-contentOffset);
        isContentMoved = false;
      }
    }

    protected virtual void OnPointerClick ()
    {
      if (pointerClick != null) {
        pointerClick.Invoke ();
      }
      OnPointerClickSprites ();                   
      OnPointerClickScale ();
    }

    protected virtual void OnPointerMove ()
    {
      if (pointerMove != null) {
        pointerMove.Invoke ();
      }
    }

    protected virtual void OnSelect ()
    {

    }

    protected virtual void OnPointerEnterSprites ()
    {
      if (buttonSprites.onPointerEnter != null)
      {
        SetSprite (buttonSprites.onPointerEnter);
      }
    }

    protected virtual void OnPointerExitSprites ()
    {
      // When the exit sprite is null, onEnabled is used instead, which is whatever sprite was last
      // set through SetSprite.
      if (buttonSprites.onPointerExit != null)
      {
        SetSprite (buttonSprites.onPointerExit);
      } else {
        SetSprite (buttonSprites.onEnabled);
      }
    }

    protected virtual void OnPointerDownSprites ()
    {
      if (buttonSprites.onPointerDown != null)
      {
        SetSprite (buttonSprites.onPointerDown);
      }
    }

    protected virtual void OnPointerUpSprites ()
    {
      if (buttonSprites.onPointerUp != null)
      {
        SetSprite (buttonSprites.onPointerUp);
      } else {
        SetSprite (buttonSprites.onEnabled);
      }
    }

    protected virtual void OnPointerClickSprites ()
    {
      if (buttonSprites.onPointerClick != null)
      {
        SetSprite (buttonSprites.onPointerClick);
      }
    }

    protected virtual void OnSelectSprites ()
    {
      if (buttonSprites.onSelect != null)
      {
        SetSprite (buttonSprites.onSelect);
      }
    }

    protected virtual void OnPointerEnterScale ()
    {
      // Each scale handler stops the running "button.animation" tween first, so the new state's
      // scale replaces the previous one instead of running alongside it.
      if (buttonScale.onPointerEnter.scale != 0d)
      {
        StopTween ("button.animation");
        
        Sequence (
          Scale (buttonScale.onPointerEnter.time, buttonScale.onPointerEnter.scale),
          Name ("button.animation")
        );
      }
    }

    protected virtual void OnPointerExitScale ()
    {
      if (buttonScale.onPointerExit.scale != 0d)
      {
        StopTween ("button.animation");
        
        Sequence (
          Scale (buttonScale.onPointerExit.time, buttonScale.onPointerExit.scale),
          Name ("button.animation")
        );
      }
    }

    protected virtual void OnPointerDownScale ()
    {
      if (buttonScale.onPointerDown.scale != 0d)
      {
        StopTween ("button.animation");
        
        Sequence (
          Scale (buttonScale.onPointerDown.time, buttonScale.onPointerDown.scale),
          Name ("button.animation")
        );
      }
    }

    protected virtual void OnPointerUpScale ()
    { 
      if (buttonScale.onPointerUp.scale != 0d)
      {
        StopTween ("button.animation");
        
        Sequence (
          Scale (buttonScale.onPointerUp.time, buttonScale.onPointerUp.scale),
          Name ("button.animation")
        );
      }
    }

    protected virtual void OnPointerClickScale ()
    {
      if (buttonScale.onPointerClick.scale != 0d)
      {
        StopTween ("button.animation");
        
        Sequence (
          Scale (buttonScale.onPointerClick.time, buttonScale.onPointerClick.scale),
          Name ("button.animation")
        );
      }
    }

    protected virtual void OnSelectScale ()
    {
      if (buttonScale.onSelect.scale != 0d)
      {
        StopTween ("button.animation");
        
        Sequence (
          Scale (buttonScale.onSelect.time, buttonScale.onSelect.scale),
          Name ("button.animation")
        );
      }
    }

    protected virtual void OnInteractionsEnable ()
    {
      if (buttonSprites.onEnabled != null)
      {
        SetSprite (buttonSprites.onEnabled);
      }

      if (GetComponent <Button> () != null) { 
        GetComponent <Button> ().interactable = true;
      }
    }

    protected virtual void OnInteractionsDisable ()
    {
      // Shows onDisabled only if set; otherwise the current sprite stays. onEnabled is left as it
      // is, for EnableInteractions to show again.
      if (buttonSprites.onDisabled != null)
      {
        base.SetSprite (buttonSprites.onDisabled);
      }

      if (GetComponent <Button> () != null) { 
        GetComponent <Button> ().interactable = false;
      }
    }

    public virtual void EnableInteractions ()
    {
      interactable = true;
      OnInteractionsEnable ();
    }

    public virtual void DisableInteractions ()
    {
      interactable = false;
      OnInteractionsDisable ();
    }

    /// <summary>
    /// Runs the enable or disable hook even when the value is unchanged, so the sprite is applied
    /// again on every call.
    /// </summary>
    public virtual void SetInteractions (bool interactable)
    {
      this.interactable = interactable;

      if (this.interactable)
      {
        OnInteractionsEnable ();
      } else {
        OnInteractionsDisable ();
      }
    }

    public virtual bool IsInteractable ()
    {
      return interactable;
    }

    protected override void Update ()
    {
      base.Update ();
	
      // Drives OnMove while held; OnMove itself still requires interactable.
      if (active) {
        OnMove ();
      }
    }

  }
}
