/*
 * Strips a loaded model down at startup. CleanLOD removes each LODGroup and keeps only the
 * renderers whose names match the LOD level chosen from the current quality setting.
 * SimplifyHiearchy then destroys leaf objects whose names contain one of a fixed set of prop
 * prefixes. Start runs both on its own GameObject and then removes this component, so the work
 * happens once.
 */
using UnityEngine;


    public class LODUtil : MonoBehaviour
    {

        void Start()
        {
            // CleanLOD runs first and uses DestroyImmediate, so the child counts read by
            // SimplifyHiearchy already reflect the removed renderers.
            CleanLOD(gameObject);            
            SimplifyHiearchy(gameObject);
            Destroy(this);
        }

        public static void SimplifyHiearchy(GameObject aRoot)
        {
            Transform[] list = aRoot.GetComponentsInChildren<Transform>(true);

            for (int i = 0; i < list.Length; ++i)
            {
                string name = list[i].gameObject.name.ToLower();
                // Only leaves are matched, and names are lowered so the prefix test ignores case.
                if (list[i].childCount == 0)
                {
                    if (name.Contains("p_bush") ||
                        name.Contains("p_tree") ||
                        name.Contains("p_castle") ||
                        name.Contains("p_wall") ||
                    name.Contains("p_house") ||
                    name.Contains("p_boxes") ||
                    name.Contains("p_scaffolding") ||
                    name.Contains("p_wood") ||
                    name.Contains("p_fence") ||
                    name.Contains("p_ground") ||
                    name.Contains("p_bridge") ||
                    name.Contains("p_well"))
                    {
                        Destroy(list[i].gameObject);
                    }
                }
            }
        }

        public static void CleanLOD(GameObject aRoot)
        {
            LODGroup[] list = aRoot.GetComponentsInChildren<LODGroup>(true);
            for (int i = 0; i < list.Length; ++i)
            {
                MeshRenderer[] renderer = list[i].GetComponentsInChildren<MeshRenderer>(true);
                GameObject.Destroy(list[i]);
                if (renderer != null)
                {
                    // The level is the distance from High, so one step below High gives lod 1 and
                    // the fragment LOD1. At High itself lod is 0 and is raised to 1, so lodf is
                    // never LOD0.
                    int lod = (int)EGraphicsQuality.High - QualitySettings.GetQualityLevel();
                    if (lod == 0)
                        lod = 1;
                    string lodf = "LOD" + (lod);
                    for (int j = 0; j < renderer.Length; ++j)
                    {
                        string name = renderer[j].gameObject.name.ToUpper();
                        // Names are uppercased. Renderers with no LOD in the name, or with another
                        // level, are destroyed at once.
                        if (!name.Contains("LOD"))
                        {
                            GameObject.DestroyImmediate(renderer[j].gameObject);
                        }
                        else if (!name.Contains(lodf))
                        {
                            GameObject.DestroyImmediate(renderer[j].gameObject);
                        }
                        else if (!name.Contains("SHIELD") && !name.Contains("FLAG"))
                        {
                            // A kept renderer is moved up one level, out of its LOD container;
                            // those named SHIELD or FLAG stay where they are.
                            renderer[j].transform.parent = renderer[j].transform.parent.parent;
                        }
                    }
                }
            }
        }
    }
