// Stand-in for Unity's navigation: there is no nav mesh, so a path is the straight line.
namespace UnityEngine.AI
{
    public class NavMeshPath { public Vector3[] corners = new Vector3[0]; }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
