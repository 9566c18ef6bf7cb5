/*
 * On creation, assigns the UI camera from CameraManager as the attached UnityEngine.Canvas's world
 * camera.
 */
using Telretor.Audio;
using Telretor.Managers;
using UnityEngine;

namespace Telretor.Entities
{
  public class Canvas : Node
  {
    protected override void OnCreate ()
    {
      base.OnCreate ();
      
      GetComponent <UnityEngine.Canvas> ().worldCamera = CameraManager.ui.GetComponent <Camera> ();
    }

    protected override void OnDestroy ()
    {
      base.OnDestroy ();
    }
  }
}
