/*
 * Base entity type; it adds only a public constructor to Node.
 */
using DG.Tweening;
using UnityEngine;
using Telretor.Application.Managers;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Entity : Node
    {
        public Entity() { }
    }
}
