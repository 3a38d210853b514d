// Stand-in for Unity's navigation (UnityEngine.AI): every point is on the mesh and every path is complete.
namespace UnityEngine.AI;

public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

public class NavMeshPath { public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid; }

public struct NavMeshHit { public Vector3 position; }

public class NavMeshAgent : Behaviour
{
    public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
    {
        path.status = NavMeshPathStatus.PathComplete;
        return true;
    }
}

public static class NavMesh
{
    public const int AllAreas = -1;

    public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
    {
        hit = new NavMeshHit { position = sourcePosition };
        return true;
    }
}
