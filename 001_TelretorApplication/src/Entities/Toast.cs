/*
 * A toast piece launched by a toaster; all its behaviour comes from MovingTrap.
 */
using UnityEngine;
using Telretor.Entities;
namespace Telretor.Application.Entities
{
    public class Toast : MovingTrap
    {
    }
}
