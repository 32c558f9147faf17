// A plain stand-in for the Unity engine, not a rebuild of it: axis-aligned boxes, ray casts and the
// enter/exit messages of touching boxes. It moves nothing; the game's own scripts stop the player.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;

        public void MovePosition(Vector2 position)
        {
            transform.position = position;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    /// <summary>A box of the given size centred on its transform's position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 min => (Vector2)transform.position - size * 0.5f;
        internal Vector2 max => (Vector2)transform.position + size * 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    public struct LayerMask
    {
        private static readonly string[] builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = Array.IndexOf(builtInLayers, layerName);
                mask |= layer < 0 ? 0 : 1 << layer;
            }
            return mask;
        }
    }

    public class Grid : Behaviour
    {
        public Vector3 cellSize = new Vector3(1, 1, 0);

        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 local = worldPosition - transform.position;
            return new Vector3Int(Mathf.FloorToInt(local.x / cellSize.x), Mathf.FloorToInt(local.y / cellSize.y), 0);
        }

        public Vector3 CellToWorld(Vector3Int cell)
        {
            return transform.position + new Vector3(cell.x * cellSize.x, cell.y * cellSize.y, 0);
        }
    }

    public static class Physics2D
    {
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>The nearest solid box on a layer in the mask; a hit with no collider when none is met.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D nearest = new RaycastHit2D();
            float nearestDistance = distance;
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (box.isTrigger || (layerMask & 1 << box.gameObject.layer) == 0)
                {
                    continue;
                }
                // Where the ray enters and leaves the box along each axis; a ray starting inside hits at once.
                float enter = 0, exit = nearestDistance;
                if (Slab(origin.x, direction.x, box.min.x, box.max.x, ref enter, ref exit) && Slab(origin.y, direction.y, box.min.y, box.max.y, ref enter, ref exit))
                {
                    nearestDistance = enter;
                    nearest = new RaycastHit2D { collider = box, point = origin + direction * enter };
                }
            }
            return nearest;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            float near = (min - origin) / direction, far = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(near, far));
            exit = Math.Min(exit, Math.Max(near, far));
            return enter <= exit;
        }

        /// <summary>
        /// Sends OnTrigger/OnCollision Enter2D and Exit2D to both objects of each pair of boxes that
        /// starts or stops overlapping; boxes under one root and pairs of triggers are skipped.
        /// </summary>
        public static bool Simulate(float step)
        {
            BoxCollider2D[] boxes = Object.FindObjectsOfType<BoxCollider2D>();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if ((a.isTrigger && b.isTrigger) || a.transform.root == b.transform.root
                        || a.max.x <= b.min.x || b.max.x <= a.min.x || a.max.y <= b.min.y || b.max.y <= a.min.y)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Contact(a, b, "Enter");
                    }
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching)
            {
                if (!now.Contains((a, b)))
                {
                    Contact(a, b, "Exit");
                }
            }
            touching = now;
            return true;
        }

        private static void Contact(BoxCollider2D a, BoxCollider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Send(a, trigger ? (object)b : new Collision2D { gameObject = b.gameObject }, trigger, phase);
            Send(b, trigger ? (object)a : new Collision2D { gameObject = a.gameObject }, trigger, phase);
        }

        private static void Send(BoxCollider2D receiver, object other, bool trigger, string phase)
        {
            // Objects taken out of the world hear no more of their contacts.
            if (receiver.gameObject.activeInHierarchy)
            {
                receiver.gameObject.SendMessage((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", other);
            }
        }
    }
}
