/*
 * Pooled gate trap whose look follows PatternManager.currentLocation. On each creation it restores
 * the normal material, caches its Vertex and MeshFilter and calls SetMesh. SetMesh hides every
 * decoration child under the eight location roots, draws one random index into the current
 * location's gate mesh list in SettingsManager.pattern and uses that index for both the mesh and
 * the decoration child it shows. In the child room it also recolors the gate with a palette color
 * that differs from the one the previous child-room gate got.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Gates : Trap, IPoolable
    {
        /// <summary>
        /// Palette for child-room gates; it needs at least two distinct colors, since SetMesh keeps
        /// redrawing until the color differs from the last one.
        /// </summary>
        [SerializeField] Color32[] colors;
        [SerializeField] MeshFilter meshFilter;
        [SerializeField] MeshRenderer meshRenderer;
        Vertex vertex;
        /// <summary>
        /// Each location root holds one decoration child per gate mesh of that location, ordered
        /// like that location's mesh list, because SetMesh shows the child at the mesh's index.
        /// </summary>
        [SerializeField] Transform childRoomParent;
        [SerializeField] Transform kitchenRoomParent;
        [SerializeField] Transform washRoomParent;
        [SerializeField] Transform garageParent;
        [SerializeField] Transform streetParent;
        [SerializeField] Transform storeParent;
        [SerializeField] Transform caveParent;
        [SerializeField] Transform newYearParent;
        /// <summary>
        /// Restored on every creation because a new-year gate may have switched the renderer to
        /// winterMaterial.
        /// </summary>
        [SerializeField] Material normalMaterial;
        [SerializeField] Material winterMaterial;

        /// <summary>
        /// Static, so it is shared by every Gates instance: the no-repeat rule holds between
        /// consecutive child-room gates, whichever instances they are.
        /// </summary>
        static Color lastColor;
        protected override void OnCreate()
        {
            base.OnCreate();
            meshRenderer.material = normalMaterial;
            // Looked up on the first creation only; a pooled instance reuses the result
            // afterwards.
            if (vertex == null)
                vertex = GetComponent<Vertex>();

            if (meshFilter == null)
                meshFilter = GetComponent<MeshFilter>();

            SetMesh();
        }

        /// <summary>
        /// Switches off every child under all eight roots; without this a reused gate would keep
        /// the decoration of its previous spawn next to the new one.
        /// </summary>
        void Clear()
        {
            for (int i = 0; i < childRoomParent.childCount; i++)
            {
                childRoomParent.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < kitchenRoomParent.childCount; i++)
            {
                kitchenRoomParent.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < washRoomParent.childCount; i++)
            {
                washRoomParent.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < garageParent.childCount; i++)
            {
                garageParent.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < streetParent.childCount; i++)
            {
                streetParent.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < storeParent.childCount; i++)
            {
                storeParent.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < caveParent.childCount; i++)
            {
                caveParent.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < newYearParent.childCount; i++)
            {
                newYearParent.GetChild(i).gameObject.SetActive(false);
            }
        }
        public void SetMesh()
        {
            Clear();

            // Read at call time, so a gate spawned after the location changes takes the new
            // location's meshes.
            Telretor.Application.Managers.PatternManager.Location loc = Telretor.Application.Managers.PatternManager.currentLocation;
            // Stays null for a location with no case below, and that null is then assigned to the
            // filter.
            Mesh mesh = null;
            switch (loc)
            {
                case Managers.PatternManager.Location.CHILDROOM:
                    // One index serves both the mesh and the decoration child; Range with int
                    // bounds excludes the upper one, so a list of 5 meshes gives 0 to 4.
                    int childRoomIndex = UnityEngine.Random.Range(0, Managers.SettingsManager.pattern.gatesChildRoom.Length);
                    mesh = Managers.SettingsManager.pattern.gatesChildRoom[childRoomIndex];
                    childRoomParent.GetChild(childRoomIndex).gameObject.SetActive(true);
                    break;
                case Managers.PatternManager.Location.KITCHEN:
                    int kitchenIndex = UnityEngine.Random.Range(0, Managers.SettingsManager.pattern.gatesKitchenRoom.Length);
                    mesh = Managers.SettingsManager.pattern.gatesKitchenRoom[kitchenIndex];
                    kitchenRoomParent.GetChild(kitchenIndex).gameObject.SetActive(true);
                    break;
                case Managers.PatternManager.Location.WASHROOM:
                    int washroomIndex = UnityEngine.Random.Range(0, Managers.SettingsManager.pattern.gatesWashroom.Length);
                    mesh = Managers.SettingsManager.pattern.gatesWashroom[washroomIndex];
                    washRoomParent.GetChild(washroomIndex).gameObject.SetActive(true);
                    break;
                case Managers.PatternManager.Location.GARAGE:
                    int garageIndex = UnityEngine.Random.Range(0, Managers.SettingsManager.pattern.gatesGarage.Length);
                    mesh = Managers.SettingsManager.pattern.gatesGarage[garageIndex];
                    garageParent.GetChild(garageIndex).gameObject.SetActive(true);
                    break;
                case Managers.PatternManager.Location.STREET:
                    int streetIndex = UnityEngine.Random.Range(0, Managers.SettingsManager.pattern.gatesStreet.Length);
                    mesh = Managers.SettingsManager.pattern.gatesStreet[streetIndex];
                    streetParent.GetChild(streetIndex).gameObject.SetActive(true);
                    break;
                case Managers.PatternManager.Location.SHOP:
                    int storeIndex = UnityEngine.Random.Range(0, Managers.SettingsManager.pattern.gatesStore.Length);
                    mesh = Managers.SettingsManager.pattern.gatesStore[storeIndex];
                    storeParent.GetChild(storeIndex).gameObject.SetActive(true);
                    break;
                case Managers.PatternManager.Location.CAVE:
                    int caveIndex = UnityEngine.Random.Range(0, Managers.SettingsManager.pattern.gatesCave.Length);
                    mesh = Managers.SettingsManager.pattern.gatesCave[caveIndex];
                    caveParent.GetChild(caveIndex).gameObject.SetActive(true);
                    break;
                case Managers.PatternManager.Location.NEWYEAR:
                    int newYearIndex = UnityEngine.Random.Range(0, Managers.SettingsManager.pattern.gatesNewYear.Length);
                    mesh = Managers.SettingsManager.pattern.gatesNewYear[newYearIndex];
                    newYearParent.GetChild(newYearIndex).gameObject.SetActive(true);
                    // New-year meshes 0 through 13 get the winter material; higher indices keep
                    // the normal one set in OnCreate.
                    if (newYearIndex <= 13)
                    {
                        meshRenderer.material = winterMaterial;
                    }
                    break;
            }

            meshFilter.mesh = mesh;


            // A color is drawn for every location but applied only in the child room; elsewhere
            // the Vertex color is left as it was.
            Color color = colors[Random.Range(0, colors.Length)];
            if (loc == Managers.PatternManager.Location.CHILDROOM)
            {
                // Redraws until the color differs from the previous child-room gate's: with colors
                // red, green and blue and last red, only green or blue ends the loop.
                while (lastColor == color)
                {
                    color = colors[Random.Range(0, colors.Length)];
                }
                lastColor = color;
                GetComponent<Vertex>().SetColor(color);
            }
        }
    }
}
