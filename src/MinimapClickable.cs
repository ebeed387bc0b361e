using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Allows the minimap to be moved by dragging and allows zooming, uses the mouse wheel
/// </summary>
public class MinimapClickable : MonoBehaviour, IPointerClickHandler, IDragHandler
{
    public Camera cameraMinimap;
    public GameObject objToFollow;
    public GameObject carMarker;

    private Vector3 position;

    [Range(0.01f, 1)] public float zoom = 1;
    public float heightMin = 5;
    public float heightMax = 10000;
    private Vector2 deltaPosition = Vector2.zero;
    private Vector2 movingDeltaPosition = Vector2.zero;
    private float speed = 1;

    private bool following = true;

    public int optimisation_latence = 0;
    //Permet aux images du shader d'avoir le temps d'etre calcule, permet de ne pas avoir de conflit
    private int nb_frame = 0;
    // Start is called before the first frame update
    void Start() {

    }

    public void OnPointerClick(PointerEventData eventData) {
    }

    public void OnDrag(PointerEventData eventData) {
        if (following) {
            // The first drag freezes the current camera spot as the origin, so the map stops
            // following.
            deltaPosition.x = position.x;
            deltaPosition.y = position.z;
            following = false;
        }
        zoom = Mathf.Clamp(zoom, 0.01f, 1f);
        // Drag offset scales with zoom so a drag moves roughly the same visible distance at any
        // zoom.
        movingDeltaPosition = (eventData.pressPosition - eventData.position) * zoom / 0.022f;
    }

    // Update is called once per frame
    void Update() {
        float zoomSpeed = 1.1f;

        //La latence ne dois pas etre negative
        if (Mathf.RoundToInt(optimisation_latence * zoom) < 1 || movingDeltaPosition != Vector2.zero ) {
            nb_frame = 0;
        } else {
            //nb_frame pour tester la position de l'image
            nb_frame = (nb_frame + 1) % Mathf.RoundToInt(optimisation_latence * zoom + 1);
        }
        
        if (Input.GetAxis("Mouse ScrollWheel") > 0f) {
            // Wheel up zooms in by dividing by 1.1, e.g. 1 → 0.909.
            zoom /= zoomSpeed;
            nb_frame = 0;
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f) {
            zoom *= zoomSpeed;
            nb_frame = 0;
        }
        
        zoom = Mathf.Clamp(zoom, 0.01f, 1f);

        // The drag offset is committed to the base position only once the button is released.
        if (!Input.GetMouseButton(0)) {
            deltaPosition += movingDeltaPosition;
            movingDeltaPosition = Vector2.zero;
        }

        if (following) {
            deltaPosition = Vector2.zero;
            position.x = objToFollow.transform.position.x + deltaPosition.x + movingDeltaPosition.x;
            // Height is blended from heightMin at zoom 0 to heightMax at zoom 1.
            position.y = objToFollow.transform.position.y + heightMin * (1 - zoom) + heightMax * zoom;
            position.z = objToFollow.transform.position.z + deltaPosition.y + movingDeltaPosition.y;
        }
        else {
            position.x = deltaPosition.x + movingDeltaPosition.x;
            position.y = objToFollow.transform.position.y + heightMin * (1 - zoom) + heightMax * zoom;
            position.z = deltaPosition.y + movingDeltaPosition.y;
        }
        carMarker.transform.position = objToFollow.transform.position;
        float scaleRatio = 1.010101f;
        float unscaleRatio = 1 - scaleRatio;

        // Marker scale 500×(1.0101×zoom - 0.0101): 500 at zoom 1, about 0 at zoom 0.01.
        carMarker.transform.localScale = 500 * Vector3.one * (scaleRatio * zoom + unscaleRatio);
        
        cameraMinimap.transform.position = position;

        // Rendering is enabled only on frame 0 of each latency cycle.
        cameraMinimap.enabled = nb_frame == 0;
    }

    public void follow() {
        following = true;
    }

    public void SetZoom(float z) {
        zoom = z;
    }
}
