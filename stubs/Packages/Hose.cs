// Stand-in for Standard Assets' fire hose effect: its power rises while the screen is touched and
// plays its water particle systems while it is up.
using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class Hose : MonoBehaviour
    {
        public float maxPower = 20f;
        public float changeSpeed = 5f;
        public ParticleSystem[] hoseWaterSystems = new ParticleSystem[0];

        private float _power;

        public float Power { get { return _power; } }

        void Update()
        {
            _power = Input.GetMouseButton(0) ? Mathf.MoveTowards(_power, maxPower, Time.deltaTime * changeSpeed * maxPower) : 0f;
            foreach (ParticleSystem ps in hoseWaterSystems)
            {
                if (_power > 0)
                {
                    ps.Play();
                }
                else
                {
                    ps.Stop();
                }
            }
        }

        public void Stop()
        {
            _power = 0f;
            foreach (ParticleSystem ps in hoseWaterSystems)
            {
                ps.Stop();
            }
        }
    }
}
