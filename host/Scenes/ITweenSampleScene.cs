// Scene "iTweenSamples": the iTween plug-in's sample: a cube moving back and forth, one rocking, and the
// info label (drawn with GUILayout).
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static class ITweenSampleScene
    {
        public static void Build()
        {
            GameObject cameraObject = Go("Main Camera");
            cameraObject.tag = "MainCamera";
            cameraObject.Add<Camera>();
            cameraObject.transform.position = new Vector3(0, 1, -10);

            GameObject mover = Go("MoveSample");
            mover.Add<MeshFilter>();
            mover.Add<MeshRenderer>().material = Material("cube", Color.white);
            mover.transform.position = new Vector3(-2, 0, 0);
            mover.Add<MoveSample>();

            GameObject rotator = Go("RotateSample");
            rotator.Add<MeshFilter>();
            rotator.Add<MeshRenderer>().material = Material("cube", Color.white);
            rotator.transform.position = new Vector3(2, 0, 0);
            rotator.Add<RotateSample>();

            Go("SampleInfo").Add<SampleInfo>();
        }
    }
}
