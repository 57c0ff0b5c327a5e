/*
 * Draws a scrollable list with one button per prefab in splineParticleSystems and shows only the
 * clicked one: every entry is deactivated and its particles cleared before the chosen one is
 * activated.
 */
using UnityEngine;
namespace IxvoZo
{
    public class ParticleSelector : MonoBehaviour
    {
        // List of available particle system prefabs
        public GameObject[] splineParticleSystems;
        private Vector2 scrollPosition = Vector2.zero;

        void OnGUI()
        {
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);
            foreach (GameObject ps in splineParticleSystems)
            {
                if (GUILayout.Button(ps.name))
                {
                    // Deactivate then clear all the path particles
                    foreach (GameObject g in splineParticleSystems)
                    {
                        g.SetActive(false);
                        g.GetComponent<ParticleSystem>().Clear();
                    }

                    // Activate the clicked particle
                    ps.SetActive(true);
                }
            }
            GUILayout.EndScrollView();
        }
    }
}
