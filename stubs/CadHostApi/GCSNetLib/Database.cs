// Stands in for the host's drawing database (Document.CurrentDatabase): the building structures, the model
// objects, their links to work planes, and the drawing's units and multi-user state.
using System.Collections.Generic;

namespace GCSNetLib
{
    public class Database
    {
        public BuildingStructureManager BuildingStructureManager { get; } = new BuildingStructureManager();

        /// <summary>The ids of the drawing's model objects (beams, plates, ...).</summary>
        public List<ObjectId> ModelObjects { get; } = new List<ObjectId>();

        /// <summary>The work plane each linked model object follows.</summary>
        public Dictionary<ObjectId, WorkingPlane> WorkPlaneLinks { get; } = new Dictionary<ObjectId, WorkingPlane>();

        /// <summary>Model objects hidden by a group switched off.</summary>
        public HashSet<ObjectId> HiddenObjects { get; } = new HashSet<ObjectId>();

        /// <summary>Model objects checked out of the multi-user database.</summary>
        public HashSet<ObjectId> CheckedOutObjects { get; } = new HashSet<ObjectId>();

        /// <summary>Whether the drawing is connected to the multi-user database.</summary>
        public bool ConnectedToMultiuser { get; set; }

        /// <summary>How many times the objects' visibility was worked out again from the filters.</summary>
        public int VisibilityUpdates { get; set; }

        /// <summary>
        /// The drawing's units: a DotNetRoots.Units.UnitsSet that the host sets. It is held untyped because the
        /// product's library (DotNetRoots) refers to this assembly, not the other way round.
        /// </summary>
        public object UnitsSet { get; set; }

        public dynamic getUnitsSet()
        {
            return UnitsSet;
        }

        public int isDbConnectedToMultiuser()
        {
            return ConnectedToMultiuser ? 1 : 0;
        }

        /// <summary>Adds a new model object and returns its id.</summary>
        public ObjectId AddModelObject()
        {
            ObjectId id = ObjectId.New();
            ModelObjects.Add(id);
            return id;
        }

        /// <summary>The model objects linked to the work plane.</summary>
        public List<ObjectId> GetLinkedObjects(WorkingPlane workingPlane)
        {
            var linked = new List<ObjectId>();
            foreach (KeyValuePair<ObjectId, WorkingPlane> link in WorkPlaneLinks)
                if (link.Value == workingPlane)
                    linked.Add(link.Key);
            return linked;
        }
    }
}
