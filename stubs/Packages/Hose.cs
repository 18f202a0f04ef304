// Stand-in for Standard Assets' fire hose effect: its power rises while the screen is touched and
// drives the emission of its water particle systems.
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
                ParticleSystem.EmissionModule em = ps.emission;
                em.rateOverTimeMultiplier = _power;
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
