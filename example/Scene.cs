/*
 * Builds in code the objects the game's scripts expect. One active GameManager object carries the
 * managers, each wired to the others. Prefab templates of the squares, the hero, the die area with
 * its die, and the crown sit under the inactive Prefabs root. Load returns the GameManager, and
 * the helpers each attach a new named object under a parent and add its components.
 */
using UnityEngine;
using UnityEngine.UI;

/* Builds what the game's Unity scene and its prefabs hold; the prefabs stay under an inactive root. */
public static class Scene
{
    public static GameManager Load()
    {
        GameObject prefabs = new GameObject("Prefabs");
        // Deactivated before any child is made, so the AddComponent calls below on prefab children
        // find them inactive in the hierarchy and call no Awake on the templates.
        prefabs.SetActive(false);

        GameObject managers = new GameObject("GameManager");
        // This object is active, so each AddComponent here calls Awake at once, before the fields
        // assigned below are set.
        GameManager gameManager = managers.AddComponent<GameManager>();
        BoardManager boardManager = managers.AddComponent<BoardManager>();
        boardManager.gameSquarePrefab = SquarePrefab<GameSquare>(prefabs);
        boardManager.startSquarePrefab = SquarePrefab<StartSquare>(prefabs);
        boardManager.skullSquarePrefab = SquarePrefab<SkullSquare>(prefabs);
        boardManager.stepSquarePrefab = SquarePrefab<StepSquare>(prefabs);
        boardManager.eMSquarePrefab = SquarePrefab<EMSquare>(prefabs);
        boardManager.qMSquarePrefab = SquarePrefab<QMSquare>(prefabs);
        gameManager.boardManager = boardManager;

        gameManager.eventManager = managers.AddComponent<EventManager>();
        gameManager.eventManager.gameManager = gameManager;
        gameManager.statusManager = managers.AddComponent<StatusManager>();
        gameManager.statusManager.statusText = new GameObject("StatusText").AddComponent<Text>();
        gameManager.statusManager.notifyText = new GameObject("NotifyText").AddComponent<Text>();
        gameManager.cameraFollow = new GameObject("Main Camera").AddComponent<SmoothFollow>();

        gameManager.gameHero = WarriorPrefab(prefabs);
        gameManager.dieAreaPrefab = Child(prefabs, "DieArea").AddComponent<DieArea>();
        gameManager.dieAreaPrefab.diePrefab = DiePrefab(prefabs);
        gameManager.crownPrefab = Child(prefabs, "Crown").AddComponent<Crown>();
        return gameManager;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static T SquarePrefab<T>(GameObject prefabs) where T : GameSquare, new()
    {
        // Names the object after the type, so SkullSquare gives a "SkullSquare" object with a
        // "Plane" child holding its renderer.
        T square = Child(prefabs, typeof(T).Name).AddComponent<T>();
        square.planeRenderer = Child(square.gameObject, "Plane").AddComponent<MeshRenderer>();
        return square;
    }

    static HeroWarrior WarriorPrefab(GameObject prefabs)
    {
        HeroWarrior warrior = Child(prefabs, "HeroWarrior").AddComponent<HeroWarrior>();
        Child(warrior.gameObject, "RollerBall").AddComponent<MeshRenderer>();
        warrior.blackSoldier = Child(warrior.gameObject, "BlackSoldier");
        warrior.whiteSoldier = Child(warrior.gameObject, "WhiteSoldier");
        warrior.blueSoldier = Child(warrior.gameObject, "BlueSoldier");
        warrior.redSoldier = Child(warrior.gameObject, "RedSoldier");
        warrior.yellowSoldier = Child(warrior.gameObject, "YellowSoldier");
        warrior.greenSoldier = Child(warrior.gameObject, "GreenSoldier");
        return warrior;
    }

    /* a die of size 1 with a face on each side, opposite faces adding up to 7 */
    static Die DiePrefab(GameObject prefabs)
    {
        Die die = Child(prefabs, "Die").AddComponent<Die>();
        die.dieRb = die.gameObject.AddComponent<Rigidbody>();
        // Face i + 1 sits at sides[i] * 0.5, half a unit from the centre: face 1 on top at (0,
        // 0.5, 0), face 2 at +x opposite face 5 at -x, and face 3 at +z opposite face 4 at -z.
        Vector3[] sides = { new Vector3(0, 1, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, -1), new Vector3(-1, 0, 0), new Vector3(0, -1, 0) };
        for (int i = 0; i < sides.Length; i++)
        {
            DieValue face = Child(die.gameObject, "Face" + (i + 1)).AddComponent<DieValue>();
            face.value = i + 1;
            face.transform.position = sides[i] * 0.5f;
            // Neighbouring face centres are about 0.71 apart, so spheres of radius 0.25 never
            // overlap. The faces keep layer 0, so a raycast mask must include bit 1 << 0 to hit
            // them.
            face.gameObject.AddComponent<SphereCollider>().radius = 0.25f;
        }
        return die;
    }
}
