using UnityEngine;

/// <summary>
/// Base for every state in the machine: holds the owning game object and an integer id, and
/// requires Enter, UpdateState and Exit from each subclass.
/// </summary>
public abstract class FSMState {

    protected int id;

    /********************************
    * game object in the scene
    *********************************/
    public GameObject entity;
    /********************************
    * update execution per frame
    *********************************/
    public abstract void UpdateState();

    /********************************
    * enter method of the state
    *********************************/
    public abstract void Enter();

    /********************************
    * exit method of the state
    *********************************/
    public abstract void Exit();

    /// <summary>
    /// Read-only; the id is fixed at construction so a state keeps one identity for its lifetime.
    /// </summary>
    public int ID
    {
        get {
            return id;
        }
    }

#region Constructor

    public FSMState (GameObject entity, int id)
    {
        this.entity = entity;
        this.id = id;
    }

#endregion
}
