/*
 * Scene object contract: a type string, an id, position, Euler rotation, a parent, and updatable
 * and enabled flags. It is initialised from a byte-keyed property dictionary, updated through
 * OnUpdate, and converted to and from a serialize wrapper.
 */
using System.Collections.Generic;

using MMO.Common.Mathv;

namespace MMO.Common.World
{
    public interface ISceneObject
    {
        string Type { get; }
        int Id { get; }
        Vec3 Pos { get; }
        Vec3 RotEuler { get; }
        ISceneObject Parent { get; }
        bool Updatable { get; }

		/// <summary>
		/// Enabled is the only settable flag here; Updatable is read-only.
		/// </summary>
		bool Enabled { get; set;}

        void Init(Dictionary<byte, object> properties);
        void OnUpdate();

        /// <summary>
        /// Property keys are bytes; SetProperty reports success as a bool.
        /// </summary>
        bool IsHaveProperty(byte key);
        bool SetProperty(byte key, object val);

        object GetProperty(byte key);

		SceneObjectSerializeWrapper ToSerialize();
		void FromSerialize(SceneObjectSerializeWrapper wrapper);
	}
}
