/*
 * Container that passes creation and removal to a PathologicalGames SpawnPool, taken from the same
 * object when none is assigned.
 */
using UnityEngine;
using PathologicalGames;

[ExecuteInEditMode]
public class PoolContainer : Container
{
    [SerializeField] private SpawnPool m_Pool;

    #region Unity's lifecycle
    private void Awake()
    {
        if (m_Pool == null)
            m_Pool = GetComponent<SpawnPool>();
    }
    #endregion

    #region Overrides
    public override Transform Create(string name)
    {
        return m_Pool.Spawn(name);
    }

    public override Transform Create(string name, Vector3 position, Quaternion rotation)
    {
        return m_Pool.Spawn(name, position, rotation);
    }

    public override void Remove(Transform trans)
    {
        // Objects the pool did not spawn are not despawned; a non-null one is only deactivated
        // instead.
        if (m_Pool.IsSpawned(trans))
        {
            m_Pool.Despawn(trans);
        }
        else if(trans != null)
        {
            trans.gameObject.SetActive(false);
        }
    }
    #endregion
    #region Public Methods
    public bool IsSpawned(Transform trans)
    {
        return m_Pool.IsSpawned(trans);
    }
    #endregion
} //Class: PoolContainer
