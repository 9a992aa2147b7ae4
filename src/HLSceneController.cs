/*
 * Keeps named child containers of the scene root and groups spawned objects under them by layer
 * type, so whole groups can be shown, hidden, cleared or restyled together. Awake looks up every
 * container by name, and the other methods reach a container only through GetLayer, which maps
 * each enum value to a container or to null. It also sizes the ground collider and picks the
 * enemies closest to a given object.
 */
using UnityEngine;
using System.Collections.Generic;

public class HLSceneController : HLSingleton<HLSceneController>
{

    public enum LayerType
    {
        Map,
        Ground,
        Wall,
        Mechanism,
        Portal,
        Enemy,
        Trail,
        GroundEffect,
        Items,
        Energies,
        Chests,
        Jars,
        Golds
    }

    public GameObject Map;
    public GameObject GroundCollider;
    public GameObject Enemies;
    public GameObject Trails;
    public GameObject GroundEffects;
    public GameObject Items;
    public GameObject Energies;
    public GameObject Chests;
    public GameObject Jars;
    public GameObject Golds;

    public Material ChestDayMaterial;
    public Material ChestNightMaterial;

    public Material energyDayMaterial;
    public Material energyNightMaterial;

    void Awake()
    {
        // Each of these children must exist under this object, since .gameObject is read from the
        // lookup without a check.
        Map = transform.FindChild("Map").gameObject;
        GroundCollider = transform.FindChild("GroundCollider").gameObject;
        Enemies = transform.FindChild("Enemies").gameObject;
        Trails = transform.FindChild("Trails").gameObject;
        GroundEffects = transform.FindChild("GroundEffects").gameObject;
        Items = transform.FindChild("Items").gameObject;
        Energies = transform.FindChild("Energies").gameObject;
        Chests = transform.FindChild("Chests").gameObject;
        Jars = transform.FindChild("Jars").gameObject;
        Golds = transform.FindChild("Golds").gameObject;
    }

    public void AddObject(GameObject obj, LayerType type)
    {
        // The world position is saved and reapplied after reparenting.
        Vector3 objPos = obj.transform.position;
        GameObject layer = GetLayer(type);
        if (layer == null)
        {
            return;
        }
        obj.transform.parent = layer.transform;
        obj.transform.position = objPos;
    }

    public GameObject GetLayer(LayerType type)
    {
        GameObject layer = null;
        // Mechanism maps to no container and returns null silently, while Ground, Wall and Portal
        // reach the default branch and log an error; every caller treats null as a no-op.
        switch (type)
        {
            case LayerType.Map:
                layer = Map;
                break;
            case LayerType.Mechanism:
                break;
            case LayerType.Enemy:
                layer = Enemies;
                break;
            case LayerType.Trail:
                layer = Trails;
                break;
            case LayerType.GroundEffect:
                layer = GroundEffects;
                break;
            case LayerType.Items:
                layer = Items;
                break;
            case LayerType.Energies:
                layer = Energies;
                break;
            case LayerType.Chests:
                layer = Chests;
                break;
            case LayerType.Jars:
                layer = Jars;
                break;
            case LayerType.Golds:
                layer = Golds;
                break;
            default:
                Debug.LogError("Invalid LayerType:" + type);
                break;
        }
        return layer;
    }

    public void ResetScene()
    {
        RemoveObjectsFromLayer(LayerType.GroundEffect);
        HLSingleton<HLTrailController>.Instance.ClearFootPrints();
    }

    public void HideLayer(LayerType type)
    {
        GameObject layer = GetLayer(type);
        if (layer == null)
        {
            return;
        }
        layer.SetActive(false);
    }

    public void ShowLayer(LayerType type)
    {
        GameObject layer = GetLayer(type);
        if (layer == null)
        {
            return;
        }
        layer.SetActive(true);
    }

    public void RemoveObjectsFromLayer(LayerType type)
    {
        GameObject layer = GetLayer(type);
        if (layer == null)
        {
            return;
        }
        // Destroy takes effect after the current frame, so childCount and the indices stay stable
        // during the loop.
        for (int i = 0; i < layer.transform.childCount; i++)
        {
            Transform child = layer.transform.GetChild(i);
            if (type != LayerType.GroundEffect)
            {
                Destroy(child.gameObject);
            }
        }
    }

    public void SetGroundColliderSize(Vector3 size)
    {
        GroundCollider.transform.localScale = size;
        // Example: size (20, 1, 10) gives x 10 and z 5 and leaves y as it was; for a unit mesh
        // centred on its pivot, this spans 0 to 20 and 0 to 10.
        Vector3 pos = GroundCollider.transform.position;
        pos.x = size.x / 2f;
        pos.z = size.z / 2f;
        GroundCollider.transform.position = pos;
    }

    public void ReplaceChestMaterial(Material mat, bool isVisible)
    {
        GameObject layer = GetLayer(LayerType.Chests);
        if (layer == null)
        {
            return;
        }
        for (int i = 0; i < layer.transform.childCount; i++)
        {
            Transform child = layer.transform.GetChild(i);
            // Every chest child needs a Model child holding Chest01_Ani01, and an HLChest
            // component.
            var model = child.Find("Model").gameObject;
            var chestMesh = model.transform.Find("Chest01_Ani01").gameObject;
            chestMesh.GetComponent<Renderer>().material = mat;
            // The collider is optional, while the energy tip is toggled for every chest.
            if (model.GetComponent<BoxCollider>() != null)
            {
                model.GetComponent<BoxCollider>().enabled = isVisible;
            }
            child.GetComponent<HLChest>().SetEnergyTipVisible(isVisible);
        }
    }

    public void ReplaceEnergyMaterial(Material mat)
    {
        GameObject layer = GetLayer(LayerType.Energies);
        if (layer == null)
        {
            return;
        }
        for(int i = 0;i < layer.transform.childCount; i++)
        {
            Transform child = layer.transform.GetChild(i);
            // Each energy child must carry an HLEnergySphere component.
            child.GetComponent<HLEnergySphere>().SetMaterial(mat);
        }
    }
    
    public List<GameObject> GetNearestEnemies(GameObject go, float range,int count = 1)
    {
        GameObject layer = GetLayer(LayerType.Enemy);
        List<GameObject> enemies = new List<GameObject>();
        if (layer == null)
        {
            return enemies;
        }
        for (int i = 0; i < layer.transform.childCount; i++)
        {
            Transform child = layer.transform.GetChild(i);
            float length = (Vector3.Distance(go.transform.position, child.position));
            // The range test is inclusive.
            if (length <= range)
            {
                enemies.Add(child.gameObject);
            }
        }
        // When no more than count enemies are in range, they are returned in child order,
        // unsorted.
        if (enemies.Count <= count)
        {
            return enemies;
        }
        List<GameObject> nearestEnemies = new List<GameObject>();
        // Each pass scans the remaining enemies for the closest, takes it and removes it, so the
        // result runs nearest first, and ties keep the earlier child. Example: distances 5, 2 and
        // 8 with count 2 pick 2, then 5. More than count candidates exist, so each pass has at
        // least two and index + 1 stays in range.
        for (int i = 0; i < count; i++)
        {
            GameObject nearestEnemy = enemies[0];
            int index = 0;
            do
            {
                float curDistance = Vector3.Distance(nearestEnemy.transform.position, go.transform.position);
                float nextDistance = Vector3.Distance(enemies[index + 1].transform.position, go.transform.position);
                if(curDistance > nextDistance)
                {
                    nearestEnemy = enemies[index + 1];
                }
                index++;
            } while (index < enemies.Count - 1);
            nearestEnemies.Add(nearestEnemy);
            enemies.Remove(nearestEnemy);
        }

        return nearestEnemies;
    }
}
