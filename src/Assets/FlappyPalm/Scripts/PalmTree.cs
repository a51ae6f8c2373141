/*
 * Makes a palm tree obstacle break apart when the bird flies through its trunk, or kill the bird
 * when it passes above or below it. On Awake the tree puts its whole hierarchy on one of four
 * layers in rotation and widens every skinned mesh's bounds. FixedUpdate checks, once, when the
 * bird reaches the tree along z: passing between trunkY and uptrunkY scores a point and starts a
 * delayed coroutine that hands the tree's rigidbodies to physics and pushes them away from the
 * bird. Update destroys the tree once the bird is far enough past it.
 */
using UnityEngine;
using System.Collections;

public class PalmTree : MonoBehaviour
{
    public Flappy flappy;
    public float explosion_force = 1f;
    public float explosion_radius = 2f;
    public float trunkY;
    public float uptrunkY;
    bool exploded=false;
    bool destroyed=false;
    public float destroydist = 5f;
    /// <summary>
    /// Shared by every tree, so trees take the four layers in turn.
    /// </summary>
    static int layercnt = 0;

    /// <summary>
    /// Walks the hierarchy recursively; kinematic=true turns off collider and gravity so the pieces
    /// hold their pose, false gives them back to the physics engine.
    /// </summary>
    void SetupKinematic(Transform root,bool kinematic)
    {
        Rigidbody rb = root.GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.collider.enabled = !kinematic;
            rb.useGravity = !kinematic;
            rb.isKinematic = kinematic;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            SetupKinematic(root.GetChild(i), kinematic);
        }
    }

    void reSkinnedMeshBoundExtend(Transform t,int layer)
    {
        t.gameObject.layer = layer;
        SkinnedMeshRenderer smr = t.GetComponent<SkinnedMeshRenderer>();
        if (smr)
        {
            // A fixed 5-unit cube around the local origin replaces the renderer's bounds, so
            // visibility culling tests that box.
            Bounds prv = new Bounds(Vector3.zero, Vector3.one*5f);
            smr.localBounds = prv;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            reSkinnedMeshBoundExtend(t.GetChild(i),layer);
        }
    }

    void Awake()
    {
        layercnt++;
        // The counter is incremented before the modulo: the first tree gets 1 (tree2), the second
        // tree3, the third tree4, and the fourth wraps to 0 and keeps the default tree1.
        layercnt %= 4;
        int layer = LayerMask.NameToLayer("tree1");
        switch (layercnt)
        {
            case 1: layer = LayerMask.NameToLayer("tree2"); break;
            case 2: layer = LayerMask.NameToLayer("tree3"); break;
            case 3: layer = LayerMask.NameToLayer("tree4"); break;
        }
        reSkinnedMeshBoundExtend(transform,layer);
    }

    void Start()
    {
    }

    void Explode(Transform root)
    {
        Rigidbody rb = root.GetComponent<Rigidbody>();
        if (rb != null)
        {
            // The force is centred on the bird, so pieces fly away from it; bodies outside
            // explosion_radius get no push.
            rb.AddExplosionForce(explosion_force, flappy.transform.position, explosion_radius);
        }
        for (int i = 0; i < root.childCount; i++)
        {
            Explode(root.GetChild(i));
        }
    }

    IEnumerator coTimedExplode(Transform root)
    {
        yield return new WaitForSeconds(flappy.tree_destroy_delay);
        // Physics must be enabled first, because force added to a kinematic body has no effect.
        SetupKinematic(root, false);
        Explode(root);

        yield return 0;
    }

    void FixedUpdate()
    {
        if (exploded == false)
        {
            // Fires when the bird is within 0.3 units before the tree or past it: with the tree at
            // z=10, a bird at z=9.8 gives 10.1 > 10.
            if (flappy.transform.position.z + 0.3f > transform.position.z)
            {
                Flappy fl = (Flappy)flappy.GetComponent("Flappy");
                // Set before branching so the hit or the death is handled only once per tree.
                exploded = true;
                if (flappy.transform.position.y > uptrunkY ||
                   flappy.transform.position.y < trunkY)
                {
                    fl.SetState(Flappy.BIRD.Treedeath);
                }
                else
                {
                    StartCoroutine(coTimedExplode(transform));
                    Game.score++;
                    fl.PlayEffect(fl.effect_treehit);
                    fl.TreeHitAnim();
                }
            }
        }
    }

    void Update()
    {
        if (destroyed == false)
        {
            // With destroydist 5 and the tree at z=10, the tree is removed once the bird is beyond
            // z=15.
            if (flappy.transform.position.z - destroydist > transform.position.z)
            {
                destroyed = true;
                Destroy(gameObject);
            }
        }
    }

}
