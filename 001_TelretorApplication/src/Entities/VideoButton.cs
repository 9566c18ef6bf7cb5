/*
 * Button subclass with a loading flag and an OnClick taking a bool callback.
 */
using Telretor.Entities;
using System;
using UnityEngine;


namespace Telretor.Application.Entities
{
    public class VideoButton : Button
    {
        bool loading;

        public void OnClick(Action<bool> callBack)
        {

        }
    }

}
