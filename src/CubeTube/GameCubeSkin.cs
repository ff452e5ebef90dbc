/*
 * Keeps the skin's quad on the quadPosition_ marker every LateUpdate and does nothing while either
 * is unassigned; GameCubeDeath also reads trailTarget_ and quadPosition_ to place its effects.
 */
using UnityEngine;

namespace CubeTube
{
    public class GameCubeSkin : MonoBehaviour
    {
        public Transform trailTarget_;

        public Transform particleSystemPosition_;
        [HideInInspector]
        public Transform particleSystem_;
        public Transform quad_;
        public Transform quadPosition_;

        public Renderer cubeRenderer_;
        public Renderer cubeGlowRenderer_;

        void LateUpdate()
        {
			if(quad_ == null || quadPosition_ == null)
			{
				return;
			}

            quad_.position = quadPosition_.position;
		}
	}
}
