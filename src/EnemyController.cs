using UnityEngine;

public class EnemyController : ICharController
{
    private bool isDead = true;
    // Start is called before the first frame update
    void Start()
    {
        // Claims every assigned part for this enemy, so those parts report as not free.
        InitCharParts();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
    }
}
