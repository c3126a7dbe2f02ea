// Stand-in for Unity's navigation (UnityEngine.AI): no navmesh. An agent walks straight to its
// destination, and is on an off-mesh link while it walks toward the far side from within 1 unit
// of one of its ends. Own code, written from what the scripts in src/ call. Not Unity.
using System.Linq;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid,
    }

    public class NavMeshPath
    {
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
    }

    public struct OffMeshLinkData
    {
        public Vector3 startPos;
        public Vector3 endPos;
    }

    public class OffMeshLink : Behaviour
    {
        public bool activated = true;
        public Transform startTransform;
        public Transform endTransform;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        /// <summary>
        /// Never read in this stub; in Unity it limits the areas a path may cross.
        /// </summary>
        public int areaMask = -1;
        internal bool hasDestination;
        OffMeshLink completed;

        public Vector3 destination { get; set; }

        public bool SetDestination(Vector3 target)
        {
            if (!enabled)
            {
                return false;
            }
            destination = target;
            hasDestination = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            if (!enabled)
            {
                return false;
            }
            // Always complete when enabled, whatever the target; Unity's search can give a partial
            // or invalid path.
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            // Never fails, unlike Unity's Warp, which returns false away from the navmesh.
            transform.position = newPosition;
            hasDestination = false;
            return true;
        }

        public bool isOnOffMeshLink => CurrentLink(out _) != null;

        public OffMeshLinkData currentOffMeshLinkData
        {
            get
            {
                CurrentLink(out OffMeshLinkData data);
                return data;
            }
        }

        public void CompleteOffMeshLink()
        {
            OffMeshLink link = CurrentLink(out OffMeshLinkData data);
            if (link != null)
            {
                transform.position = data.endPos;
                completed = link;
            }
        }

        static bool Near(Vector3 a, Transform b) => Vector3.Distance(a, b.position) <= 1;

        OffMeshLink CurrentLink(out OffMeshLinkData data)
        {
            data = default;
            Vector3 here = transform.position;
            if (completed != null && !Near(here, completed.startTransform) && !Near(here, completed.endTransform))
            {
                completed = null;
            }
            if (!hasDestination)
            {
                return null;
            }
            foreach (OffMeshLink link in Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<OffMeshLink>()))
            {
                if (link == completed || !link.enabled || !link.activated || link.startTransform == null || link.endTransform == null)
                {
                    continue;
                }
                bool atStart = Near(here, link.startTransform);
                Transform near = atStart ? link.startTransform : link.endTransform, far = atStart ? link.endTransform : link.startTransform;
                if ((atStart || Near(here, link.endTransform)) && Vector3.Distance(destination, far.position) <= Vector3.Distance(destination, near.position))
                {
                    data.startPos = near.position;
                    data.endPos = far.position;
                    return link;
                }
            }
            return null;
        }

        // As in Unity, the path ends on arrival: a later move of the transform is not walked back.
        internal void Walk()
        {
            if (enabled && hasDestination && gameObject.activeInHierarchy)
            {
                // Straight and at constant speed, with none of the acceleration or stopping
                // distance of Unity's agent.
                transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
                hasDestination = transform.position != destination;
            }
        }
    }
}
