using UnityEngine;

/// <summary>
/// Heal visual that attaches to its target, plays once and is gone after 1 s.
/// </summary>
public class HealProjectileBehaviour : Projectile
{
    private Animator _animator;
    private SpriteRenderer _renderer;
    public Transform target;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _renderer = GetComponent<SpriteRenderer>();

        projectileType = ProjectileType.HealOrb;
    }

    void Start()
    {
        // target must be set before Start, otherwise the orb stays unparented.
        transform.parent = target; // To move with the target
        _animator.Play("heal_explosion");
        gameObject.layer = LayerMask.NameToLayer("IgnoreCollision"); // So it doesn't collide and mess up gameplay
        Destroy(gameObject, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
