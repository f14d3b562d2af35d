/*
 * Sets up the studio's map view. Init sizes the GUI terrain to a 200-unit square centred on the
 * origin and creates the MapOrbiter that Update drives. The conversions relate world x and z in
 * -100..100, terrain UV in 0..1, and screen or map-rect pixels. Screen2TerrainPosition returns a
 * terrain point even when the click misses the terrain, and UpdateHeights pushes heightmap changes
 * into both terrain objects and then re-grounds the players.
 */
using UnityEngine;

public class StudioMap : MonoBehaviour {

    public Mesh soundCenterMesh;
    public Material soundCenterMaterial;
    public ParticleEmitter soundSpriteBlobEmitter;
    public Texture2D defaultMapTexture;
    public GameObject skyObject;
    public Transform startMarker;

    [HideInInspector]
    public Gardener gardener;
    public MapOrbiter orbiter;
    [HideInInspector]
    public StudioTerrain guiTerrain;
    PatchTerrain patchTerrain;
    Vector3[] cornerWorldPositions;

    bool _interactive;
    public bool interactive {
        set {
            _interactive = value;
            orbiter.interactive = value;
        }
    }

    public void Init() {
        gardener = FindObjectOfType(typeof(Gardener)) as Gardener;
        guiTerrain = FindObjectOfType(typeof(StudioTerrain)) as StudioTerrain;
        patchTerrain = FindObjectOfType(typeof(PatchTerrain)) as PatchTerrain;
        guiTerrain.heightmapScale = 30;
        guiTerrain.size = 200;
        var half = 100;
        // The corners run (-x,-z), (+x,-z), (+x,+z), (-x,+z), so each entry and the next, with the
        // last wrapping to the first, form the four edges walked in Screen2TerrainPosition.
        cornerWorldPositions = new Vector3[4];
        cornerWorldPositions[0] = new Vector3(-half, 0, -half);
        cornerWorldPositions[1] = new Vector3(half, 0, -half);
        cornerWorldPositions[2] = new Vector3(half, 0, half);
        cornerWorldPositions[3] = new Vector3(-half, 0, half);
        skyObject.transform.localScale = Vector3.one * 200;
        skyObject.transform.position = Vector3.up * 39.0f;
        // Created after the terrain setup; Update and the interactive setter both use orbiter, so
        // they must not run before Init.
        orbiter = new MapOrbiter(StudioManager.mapCamera);
        HideStartMarker();
    }

    void Update() {
        // Check for map rotation
        if (Global.isSoundfieldLoaded && !StudioManager.studio.fullscreen && _interactive) {
            orbiter.Update();
        }
    }

    public void OnActivateOrbiter() {
        orbiter.Activate();
    }

    public void OnDeactivateOrbiter() {
        orbiter.Deactivate();
    }

    public void UpdateStartMarker() {
        // The start position is normalised. x 0..1 maps to -100..100, and y is flipped so that 0
        // maps to z = 100 and 1 maps to z = -100, as in TerrainUV2World. The marker sits 3.5 units
        // above the ground there.
        var x = Mathf.Lerp(-100, 100, Global.activeSoundfield.startPosition.x);
        var y = Mathf.Lerp(100, -100, Global.activeSoundfield.startPosition.y);
        var position = new Vector3(x, patchTerrain.Ground(new Vector3(x, 0, y)).y + 3.5f, y);
        startMarker.position = position;
        startMarker.eulerAngles = Global.activeSoundfield.startRotation;
    }

    public void ShowStartMarker() {
        startMarker.GetComponent<Renderer>().enabled = true;
    }

    public void HideStartMarker() {
        startMarker.GetComponent<Renderer>().enabled = false;
    }

    public void UpdateHeights() {
        patchTerrain.UpdateHeightmap();
        guiTerrain.UpdateMesh();
        for (int i = 0; i < StudioManager.conductor.players.Count; i++) {
            StudioManager.conductor.players[i].position = patchTerrain.Ground(StudioManager.conductor.players[i].position);
        }
    }

    public Vector3 Screen2TerrainPosition(Vect2 screenPosition) {
        var screenRay = StudioManager.mapCamera.ScreenPointToRay(screenPosition.vector3);
        RaycastHit guiTerrainHit;
        guiTerrainHit = new RaycastHit();
        LayerMask inclusiveMask = Helpers.Layer.InclusiveMask(StudioManager.MAP_GUI_LAYER);
        // Only colliders on the map GUI layer count as hits.
        if (Physics.Raycast(screenRay, out guiTerrainHit, Mathf.Infinity, (int)inclusiveMask)) {
            return guiTerrainHit.point;
        }
        // If the screen ray doesn't touch the terrain, find 
        // the closest segment on the terrain to the point clicked on the screen.
        var sPositions = new Vect2[4];
        for (int i = 0; i < cornerWorldPositions.Length; i++) {
            sPositions[i] = new Vect2(StudioManager.mapCamera.WorldToScreenPoint(cornerWorldPositions[i]));
        }
        var minDistance = 9999f;
        var furthestDistance = 9999f;
        var res = Vect2.zero;
        var worldPoint = Vector3.zero;
        // Edge i runs from corner i to corner j. The closest screen point wins. On an exact tie,
        // the edge whose world midpoint is nearer the camera is kept, because a tied edge is
        // skipped only when it is farther.
        for (int i = 0; i < 4; i++) {
            int j = i < 3 ? i + 1 : 0;
            var edgePoint = Space2.ClosestPointOnLineSegment(screenPosition, sPositions[i], sPositions[j]);
            var edgeMidpoint = InterpolationHelper.Midpoint(cornerWorldPositions[i], cornerWorldPositions[j]);
            var sDistance = Vect2.Distance(edgePoint, screenPosition);
            var wDistance = Vector3.Distance(edgeMidpoint, StudioManager.mapCamera.transform.position);
            if (sDistance <= minDistance) {
                if (sDistance == minDistance && wDistance > furthestDistance) {
                    continue;
                }
                minDistance = sDistance;
                furthestDistance = wDistance;
                res = edgePoint;
                // The fraction along the edge is measured in screen pixels and reused in world
                // space. The orthographic projection MapOrbiter sets is linear, so a point 30%
                // along on screen is 30% along in world.
                var interpolant = (res - sPositions[i]).magnitude / (sPositions[i] - sPositions[j]).magnitude;
                worldPoint = Vector3.Lerp(cornerWorldPositions[i], cornerWorldPositions[j], interpolant);
            }
        }
        // If no edge lies within 9999 pixels, worldPoint stays at the origin. The height always
        // comes from SampleHeight, not from the corners' flat y of 0.
        return new Vector3(worldPoint.x, patchTerrain.SampleHeight(worldPoint), worldPoint.z);
    }

    public static Vect2 World2TerrainUV(Vector3 position) {
        // InverseLerp clamps, so positions outside the map give 0 or 1. z is reversed: (50, 0,
        // -50) gives (0.75, 0.75).
        var u = Mathf.InverseLerp(-100, 100, position.x);
        var v = Mathf.InverseLerp(100, -100, position.z);
        return new Vect2(u, v);
    }

    public static Vector3 TerrainUV2World(Vect2 position) {
        var x = Mathf.Lerp(-100, 100, position.x);
        var z = Mathf.Lerp(100, -100, position.y);
        return new Vector3(x, 0, z);
    }

    public static Vect2 MapPixel2ScreenSpace(Vect2 pixelPosition) {
        // Map pixels count from the map rect's top-left, while screen y runs up from the bottom.
        // With Screen.height 800 and mapRect.yMin 100, pixel y 50 becomes 650.
        return new Vect2(pixelPosition.x + StudioManager.studio.mapRect.xMin,Screen.height - (pixelPosition.y + StudioManager.studio.mapRect.yMin));
    }

    public static Vect2 Screen2MapPixelSpace(Vect2 screenPosition) {
        // This inverts MapPixel2ScreenSpace: screen y 650 with the same numbers gives 800 - 650 -
        // 100 = 50.
        return new Vect2(screenPosition.x - StudioManager.studio.mapRect.xMin, Screen.height - screenPosition.y - StudioManager.studio.mapRect.yMin);
    }
}
