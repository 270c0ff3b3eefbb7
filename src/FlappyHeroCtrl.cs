/*
 * Holds the body still in Idle until Jump sets a fixed upward impulse, and reports death when it
 * touches enemy- or land-tagged objects.
 */
using UnityEngine;

public class FlappyHeroCtrl : MonoBehaviour
{
    private const float Impulse = 8.5f;
    
    private Rigidbody2D rb;
    
    
    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    
    public void Idle()
    {
        rb.isKinematic = true;
    }


    public void Jump()
    {
        if (rb.isKinematic)
        {
            rb.isKinematic = false;
        }
        // Clearing velocity first makes each jump rise the same height, however fast the body was
        // falling.
        rb.velocity = Vector2.zero;
        rb.AddForce(Vector2.up * Impulse, ForceMode2D.Impulse);
    }

    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("enemy") 
            || collision.gameObject.CompareTag("land"))
        {
            FlappyBattleCtrl.Instance.OnHeroDie();
        }
    }
}
