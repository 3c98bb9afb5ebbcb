/*
 * Moves a stone in a straight line to a ground point at 5.25 units per second and then damages
 * everything under it. On arrival it turns on its collider. The trigger callbacks fill Targets,
 * and the next frame damages every collected soldier or building and destroys the stone. SetTarget
 * starts the flight. Until it is called, IsThrowing is false and Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThrowStone : MonoBehaviour
{
    Vector3 TargetPoint;
    GameObject Source;
    int Damage;
    bool IsThrowing;
    private SphereCollider mCollider;
    List<UnitBase> Targets;

    public void SetTarget(GameObject source,int damage, Vector3 point)
    {
        TargetPoint = point;
        Source = source;
        Damage = damage;
        mCollider = GetComponent<SphereCollider>();
        Targets = new List<UnitBase>();
        IsThrowing = true;
    }

    private void Update()
    {
        if (IsThrowing)
        {
            // The stone counts as arrived within 0.05 units.
            if (Vector3.Distance(transform.position, TargetPoint) > 0.05f)
            {
                transform.LookAt(TargetPoint);

                transform.position += transform.forward * 5.25f * Time.deltaTime ;
            }
            else if (!mCollider.enabled)
            {
                // The collider is switched on when the stone lands; the triggers fill Targets
                // before the next frame applies the damage.
                mCollider.enabled = true;
            }
            else
            {
                IsThrowing = false;
                EffectManager.Instance.CreateEffectAtPoint(sParticleType.Particle_HitEffect, transform.position);
                AudioManager.Instance.PlaySoundAtPoint(sAudioType.Sound_Explose, transform.position);
                foreach (var item in Targets)
                {
                    // Entries tagged "Soldier" must carry MeleeSoldier. Any other entry, a
                    // "Building" or "Fortress", must carry BuildingBase.
                    if (item.CompareTag("Soldier"))
                    {
                        item.GetComponent<MeleeSoldier>().OnTakeDamage(Source, Damage);
                       
                    }
                    else
                    {
                        item.GetComponent<BuildingBase>().OnTakeDamage(Source, Damage );
                    }
                }
                // The short delay keeps the stone for 0.1 seconds after impact.
                Destroy(gameObject,0.1f);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only units tagged Soldier, Building or Fortress are collected, each once. OnTriggerExit
        // removes a unit that leaves before impact.
        if (other.CompareTag("Soldier") ||other.CompareTag("Building") || other.CompareTag("Fortress"))
        {
            var unit = other.GetComponent<UnitBase>();
            if (!Targets.Contains(unit))
            {
                Targets.Add(unit);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Soldier") || other.CompareTag("Building") || other.CompareTag("Fortress"))
        {
            var unit = other.GetComponent<UnitBase>();
            if (Targets.Contains(unit))
            {
                Targets.Remove(unit);
            }
        }
    }
}
