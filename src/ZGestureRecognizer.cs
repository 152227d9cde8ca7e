/*
 * Builds a scale and a rotate recognizer on the shared Fingers singleton and re-raises their
 * updates as this component's own events. Awake makes sure the singleton exists from the prefab
 * before Start registers the gestures. Only updates in the Executing state are passed on. Enabling
 * or disabling this component toggles the whole FingersScript instance, which affects every
 * gesture it hosts.
 */
using DigitalRubyShared;
using System.Collections.Generic;
using UnityEngine;

public class ZGestureRecognizer : ZComponentBase
{
   
   public delegate void ToScaleGesture(float scaleMultiplier, float focusX, float focusY);
   public delegate void ToRotateGesture(RotateGestureRecognizer gesture, ICollection<GestureTouch> touches);

   public event ToScaleGesture OnScaleGesture;
   public event ToRotateGesture OnRotateGesture;

   public GameObject FingersScriptPrefab;

   private RotateGestureRecognizer rotateGesture;
   private ScaleGestureRecognizer scaleGesture;

   private void Awake()
   {
      // Runs before Start, so FingersScript.Instance is set when the gestures are added.
      FingersScript.CreateSingletonFromPrefabIfNeeded(FingersScriptPrefab);
   }

   void Start()
   {
      CreateScaleGesture();
      CreateRotateGesture();
      // Lets pinch and twist run together instead of one gesture blocking the other.
      scaleGesture.AllowSimultaneousExecution(rotateGesture);
   }

   private void OnEnable()
   {
      if (FingersScript.Instance != null)
      {
         FingersScript.Instance.enabled = true;
      }
   }

   private void OnDisable()
   {
      if (FingersScript.Instance != null)
      {
         FingersScript.Instance.enabled = false;
      }
   }
   
   private void RotateGestureCallback(GestureRecognizer gesture, ICollection<GestureTouch> touches)
   {
      // Checks identity so the callback ignores updates from any other recognizer.
      if (gesture.State == GestureRecognizerState.Executing
          && OnRotateGesture != null
          && gesture == rotateGesture)
      {
         OnRotateGesture(rotateGesture, touches);
      }
   }
   
   private void CreateRotateGesture()
   {
      rotateGesture = new RotateGestureRecognizer();
      rotateGesture.Updated += RotateGestureCallback;
      FingersScript.Instance.AddGesture(rotateGesture);
   }
   
   private void ScaleGestureCallback(GestureRecognizer gesture, ICollection<GestureTouch> touches)
   {
      if (gesture.State == GestureRecognizerState.Executing
          && OnScaleGesture != null)
      {
         // Passes the recognizer's current multiplier and focus point.
         OnScaleGesture(scaleGesture.ScaleMultiplier, scaleGesture.FocusX, scaleGesture.FocusY);
      }
   }
   
   private void CreateScaleGesture()
   {
      scaleGesture = new ScaleGestureRecognizer();
      scaleGesture.Updated += ScaleGestureCallback;
      FingersScript.Instance.AddGesture(scaleGesture);
   }
   
}
