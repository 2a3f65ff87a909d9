/*
 * Contracts for data containers and their managers. Each container is initialised with its
 * manager, loads from and exports to a string-keyed object dictionary, and, like the manager,
 * exposes OverrideInstance.
 */
using System.Collections.Generic;


// generic interface for all data containers
public interface IDataContainer
{
    void Init(IDataContainerManager parent);
    void OverrideInstance();

    void Load(Dictionary<string, object> toLoad);
    Dictionary<string, object> ToDict();
}


// generic interface for all data container managers
public interface IDataContainerManager
{
    void OverrideInstance();
}
