// The host's part of a battle, what the engine's physics and animations would deliver by SendMessage: a
// weapon that may damage touches the unit its wielder fights, a bow in its attack animation looses an
// arrow every 2 s (the FireArrow event), and an arrow reaches its target 0.5 s after it is loosed.
using System.Collections.Generic;
using UnityEngine;

public static class Battle
{
    static readonly Dictionary<Object, float> clocks = new Dictionary<Object, float>();

    // Runs frames of the game with the battle's physics and animation events, for the given seconds.
    public static void Run(float seconds, float frameLength)
    {
        for (float t = 0; t < seconds - 1e-4f; t += frameLength)
        {
            Step(frameLength);
            Engine.Frame(frameLength);
        }
    }

    static void Step(float frameLength)
    {
        foreach (Weapon weapon in Object.FindObjectsOfType<Weapon>())
        {
            GameObject target = TargetOf(weapon.transform.parent.gameObject);
            if (weapon.canDamage && target != null && Vector3.Distance(weapon.transform.position, target.transform.position) <= 2.5f)
                weapon.gameObject.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
        }
        foreach (RangedWeapon bow in Object.FindObjectsOfType<RangedWeapon>())
        {
            if (bow.owner.GetComponent<Animator>().GetBool("attacking") && TargetOf(bow.owner) != null && Tick(bow, frameLength, 2))
                bow.owner.SendMessage("FireArrow");
        }
        foreach (Arrow arrow in Object.FindObjectsOfType<Arrow>())
        {
            if (arrow.transform.parent == null && arrow.target != null && Tick(arrow, frameLength, 0.5f))
                arrow.gameObject.SendMessage("OnTriggerEnter", arrow.target.root.GetComponent<Collider>());
        }
    }

    static GameObject TargetOf(GameObject unit) =>
        unit.GetComponent<Attack>() != null ? unit.GetComponent<Attack>().target : unit.GetComponent<EnemyAI>().target;

    static bool Tick(Object key, float frameLength, float period)
    {
        clocks.TryGetValue(key, out float time);
        bool due = (time += frameLength * Time.timeScale) >= period;
        clocks[key] = due ? 0 : time;
        return due;
    }
}
