/*
 * Passes each object that enters the hero's triggers to ClassicBattleCtrl.OnHeroContact, which
 * judges it by tag.
 */
using UnityEngine;

public class ClassicHeroCtrl : MonoBehaviour {
    public CharacterCtrl character;
    public BoxCollider2D bottomCollider;

    void OnTriggerEnter2D(Collider2D collider)
    {
        ClassicBattleCtrl.Instance.OnHeroContact(collider.gameObject);
    }
}
