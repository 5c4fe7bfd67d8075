// Stand-in for iTween and its path component (iTweenPath): MoveTo along a path at a set speed, on the
// player loop's clock.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear }

    public enum LoopType { loop }

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    // After the delay, moves through the path's points in order; looping starts again at the first.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var path = (Vector3[])args["path"];
        float speed = Convert.ToSingle(args["speed"]), delay = Convert.ToSingle(args["delay"]);
        bool loop = Equals(args["looptype"], LoopType.loop);
        var lengths = path.Skip(1).Select((p, i) => Vector3.Distance(path[i], p)).ToArray();
        float total = lengths.Sum();
        double created = PlayerLoop.time;
        PlayerLoop.tweens.Add(() =>
        {
            double d = (PlayerLoop.time - created - delay) * speed;
            if (target.destroyed || d < 0)
                return !target.destroyed;
            bool end = !loop && d >= total;
            d = end ? total : d % total;
            int i = 0;
            for (; i < lengths.Length - 1 && d > lengths[i]; i++)
                d -= lengths[i];
            target.transform.position = path[i] + (path[i + 1] - path[i]) * (float)(d / lengths[i]);
            return !end;
        });
    }
}

public class iTweenPath : MonoBehaviour
{
    public string pathName;
    public Vector3[] nodes;

    public static Vector3[] GetPath(string requestedName) =>
        FindObjectsOfType<iTweenPath>().First(p => p.pathName == requestedName).nodes;
}
