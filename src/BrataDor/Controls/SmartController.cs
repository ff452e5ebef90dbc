using UnityEngine;
using System.Text.RegularExpressions;

namespace BrataDor.Controls
{
  public class SmartController : MonoBehaviour
  {
#region const and structs
    
    // set to 10, because that is the point when the push gets too smallish and it's not accurate.
    private const int SWIPE_SPEED_NUMBER_MAX = 10;

    private const float PAD_DEAD_ZONE = 0.1f;
    private const float PAD_SPEED = 2.5f;

    public const int ACCELEROMETER_GESTURE_UNKNOWN = -1;
    public const int ACCELEROMETER_GESTURE_SWIPE_LEFT = 10;
    public const int ACCELEROMETER_GESTURE_SWIPE_RIGHT = 20;
    public const int ACCELEROMETER_GESTURE_SWIPE_UP = 30;
    public const int ACCELEROMETER_GESTURE_SWIPE_DOWN = 40;

    public const string KEYBOARD_AND_MOUSE_DEVICE = "KeyboardAndMouse";

    public const int CONTROLLER_INVALID = -1;
    public const int MOUSE_AND_KEYBOARD = 0;
    public const int APPLE_TV_REMOTE = 10;
    public const int UNKNOWN_JOYSTICK = 20;
#endregion

#region event controller
    private System.Action eventButtonEscapePressed_;
    private System.Action eventButtonEscapeReleased_;
    private System.Action eventButtonEscapeHolding_;

    private bool processButtonEscapeInProgress_ = false;
    private bool processButtonEnterInProgress_ = false;
    private bool processButtonSpaceInProgress_ = false;

    private bool processButtonEscapeStarted_ = false;
    private bool processButtonEnterStarted_ = false;
    private bool processButtonSpaceStarted_ = false;

    private KeyCode[] buttonEscapeKeyCode = new KeyCode[0];
    private KeyCode[] buttonEnterKeyCode = new KeyCode[0];
    private KeyCode[] buttonSpaceKeyCode = new KeyCode[0];

    private void EventButtonEscapePressed()
    {
      if (eventButtonEscapePressed_ != null) {
        eventButtonEscapePressed_();
      }
    }

    private void EventButtonEscapeReleased()
    {
      if (eventButtonEscapeReleased_ != null) {
        eventButtonEscapeReleased_();
      }
    }

    private void EventButtonEscapeHolding()
    {
      if (eventButtonEscapeHolding_ != null) {
        eventButtonEscapeHolding_();
      }
    }

    public void AddButtonEscapeListener(
        System.Action _eventButtonEscapePressed = null,
        System.Action _eventButtonEscapeReleased = null,
        System.Action _eventButtonEscapeHolding = null
      )
    {
      RemoveButtonEscapeListener(_eventButtonEscapePressed, _eventButtonEscapeReleased, _eventButtonEscapeHolding);

      if (_eventButtonEscapePressed != null) {
        eventButtonEscapePressed_ += _eventButtonEscapePressed;
      }

      if (_eventButtonEscapeReleased != null) {
        eventButtonEscapeReleased_ += _eventButtonEscapeReleased;
      }

      if (_eventButtonEscapeHolding != null) {
        eventButtonEscapeHolding_ += _eventButtonEscapeHolding;
      }
    }

    public void RemoveButtonEscapeListener(
        System.Action _eventButtonEscapePressed = null,
        System.Action _eventButtonEscapeReleased = null,
        System.Action _eventButtonEscapeHolding = null
      )
    {
      if (_eventButtonEscapePressed != null) {
        eventButtonEscapePressed_ -= _eventButtonEscapePressed;
      }

      if (_eventButtonEscapeReleased != null) {
        eventButtonEscapeReleased_ -= _eventButtonEscapeReleased;
      }

      if (_eventButtonEscapeHolding != null) {
        eventButtonEscapeHolding_ -= _eventButtonEscapeHolding;
      }
    }

    public void AddButtonEscape(KeyCode keyCode)
    {
      KeyCode[] tmp = new KeyCode[buttonEscapeKeyCode.Length + 1];

      for (int i = 0; i < buttonEscapeKeyCode.Length; ++ i) {
        tmp[i] = buttonEscapeKeyCode[i];
      }

      tmp[buttonEscapeKeyCode.Length] = keyCode;
      buttonEscapeKeyCode = tmp;
    }

    private void ProcessButtonEscape()
    {
      if ((processButtonEnterInProgress_) ||
        (processButtonSpaceInProgress_))
      {
        return;
      }

      processButtonEscapeInProgress_ = false;

      for (int i = buttonEscapeKeyCode.Length - 1; i >= 0; -- i) {
        if (Input.GetKeyDown(buttonEscapeKeyCode[i])) {
          processButtonEscapeInProgress_ = true;
          processButtonEscapeStarted_ = true;
          EventButtonEscapePressed();
        }

        if (Input.GetKey(buttonEscapeKeyCode[i])) {
          processButtonEscapeInProgress_ = true;
          if (! processButtonEscapeStarted_) {
            processButtonEscapeStarted_ = true;
            EventButtonEscapePressed();
          }

          EventButtonEscapeHolding();
        }

        if (Input.GetKeyUp(buttonEscapeKeyCode[i])) {
          processButtonEscapeInProgress_ = false;
          if (! processButtonEscapeStarted_) {
            processButtonEscapeStarted_ = false;
            EventButtonEscapePressed();
          }

          processButtonEscapeStarted_ = false;

          EventButtonEscapeReleased();
        }
      }     
    }

    private System.Action eventButtonEnterPressed_;
    private System.Action eventButtonEnterReleased_;
    private System.Action eventButtonEnterHolding_;

    private void EventButtonEnterPressed()
    {
      if (eventButtonEnterPressed_ != null) {
        eventButtonEnterPressed_();
      }
    }

    private void EventButtonEnterReleased()
    {
      if (eventButtonEnterReleased_ != null) {
        eventButtonEnterReleased_();
      }
    }

    private void EventButtonEnterHolding()
    {
      if (eventButtonEnterHolding_ != null) {
        eventButtonEnterHolding_();
      }
    }

    public void AddButtonEnterListener(
        System.Action _eventButtonEnterPressed = null,
        System.Action _eventButtonEnterReleased = null,
        System.Action _eventButtonEnterHolding = null
      )
    {
      RemoveButtonEnterListener(_eventButtonEnterPressed, _eventButtonEnterReleased, _eventButtonEnterHolding);

      if (_eventButtonEnterPressed != null) {
        eventButtonEnterPressed_ += _eventButtonEnterPressed;
      }

      if (_eventButtonEnterReleased != null) {
        eventButtonEnterReleased_ += _eventButtonEnterReleased;
      }

      if (_eventButtonEnterHolding != null) {
        eventButtonEnterHolding_ += _eventButtonEnterHolding;
      }
    }

    public void RemoveButtonEnterListener(
        System.Action _eventButtonEnterPressed = null,
        System.Action _eventButtonEnterReleased = null,
        System.Action _eventButtonEnterHolding = null
      )
    {
      if (_eventButtonEnterPressed != null) {
        eventButtonEnterPressed_ -= _eventButtonEnterPressed;
      }

      if (_eventButtonEnterReleased != null) {
        eventButtonEnterReleased_ -= _eventButtonEnterReleased;
      }

      if (_eventButtonEnterHolding != null) {
        eventButtonEnterHolding_ -= _eventButtonEnterHolding;
      }
    }

    public void AddButtonEnter(KeyCode keyCode)
    {
      KeyCode[] tmp = new KeyCode[buttonEnterKeyCode.Length + 1];

      for (int i = 0; i < buttonEnterKeyCode.Length; ++ i) {
        tmp[i] = buttonEnterKeyCode[i];
      }

      tmp[buttonEnterKeyCode.Length] = keyCode;
      buttonEnterKeyCode = tmp;
    }

    private void ProcessButtonEnter()
    {
      if ((processButtonEscapeInProgress_) ||
        (processButtonSpaceInProgress_))
      {
        return;
      }

      processButtonEnterInProgress_ = false;

      for (int i = buttonEnterKeyCode.Length - 1; i >= 0; -- i) {
        if (Input.GetKeyDown(buttonEnterKeyCode[i])) {
          processButtonEnterInProgress_ = true;
          processButtonEnterStarted_ = true;
          EventButtonEnterPressed();
        }

        if (Input.GetKey(buttonEnterKeyCode[i])) {
          processButtonEnterInProgress_ = true;
          if (!processButtonEnterStarted_) {
            processButtonEnterStarted_ = true;
            EventButtonEnterPressed();
          }

          EventButtonEnterHolding();
        }

        if (Input.GetKeyUp(buttonEnterKeyCode[i])) {
          processButtonEnterInProgress_ = false;
          if (!processButtonEnterStarted_) {
            processButtonEnterStarted_ = false;
            EventButtonEnterPressed();
          }

          processButtonEnterStarted_ = false;

          EventButtonEnterReleased();
        }
      }
    }

    private System.Action eventButtonSpacePressed_;
    private System.Action eventButtonSpaceReleased_;
    private System.Action eventButtonSpaceHolding_;

    private void EventButtonSpacePressed()
    {
      if (eventButtonSpacePressed_ != null) {
        eventButtonSpacePressed_();
      }
    }

    private void EventButtonSpaceReleased()
    {
      if (eventButtonSpaceReleased_ != null) {
        eventButtonSpaceReleased_();
      }
    }

    private void EventButtonSpaceHolding()
    {
      if (eventButtonSpaceHolding_ != null) {
        eventButtonSpaceHolding_();
      }
    }

    public void AddButtonSpaceListener(
        System.Action _eventButtonSpacePressed = null,
        System.Action _eventButtonSpaceReleased = null,
        System.Action _eventButtonSpaceHolding = null
      )
    {
      RemoveButtonSpaceListener(_eventButtonSpacePressed, _eventButtonSpaceReleased, _eventButtonSpaceHolding);

      if (_eventButtonSpacePressed != null) {
        eventButtonSpacePressed_ += _eventButtonSpacePressed;
      }

      if (_eventButtonSpaceReleased != null) {
        eventButtonSpaceReleased_ += _eventButtonSpaceReleased;
      }

      if (_eventButtonSpaceHolding != null) {
        eventButtonSpaceHolding_ += _eventButtonSpaceHolding;
      }
    }

    public void RemoveButtonSpaceListener(
        System.Action _eventButtonSpacePressed = null,
        System.Action _eventButtonSpaceReleased = null,
        System.Action _eventButtonSpaceHolding = null
      )
    {
      if (_eventButtonSpacePressed != null) {
        eventButtonSpacePressed_ -= _eventButtonSpacePressed;
      }

      if (_eventButtonSpaceReleased != null) {
        eventButtonSpaceReleased_ -= _eventButtonSpaceReleased;
      }

      if (_eventButtonSpaceHolding != null) {
        eventButtonSpaceHolding_ -= _eventButtonSpaceHolding;
      }
    }

    public void AddButtonSpace(KeyCode keyCode)
    {
      KeyCode[] tmp = new KeyCode[buttonSpaceKeyCode.Length + 1];

      for (int i = 0; i < buttonSpaceKeyCode.Length; ++ i) {
        tmp[i] = buttonSpaceKeyCode[i];
      }

      tmp[buttonSpaceKeyCode.Length] = keyCode;
      buttonSpaceKeyCode = tmp;
    }

    private void ProcessButtonSpace()
    {
      if ((processButtonEscapeInProgress_) ||
        (processButtonEnterInProgress_))
      {
        return;
      }

      processButtonSpaceInProgress_ = false;

      for (int i = buttonSpaceKeyCode.Length - 1; i >= 0; -- i) {
        if (Input.GetKeyDown(buttonSpaceKeyCode[i])) {
          processButtonSpaceInProgress_ = true;
          processButtonSpaceStarted_ = true;
          EventButtonSpacePressed();
        }

        if (Input.GetKey(buttonSpaceKeyCode[i])) {
          processButtonSpaceInProgress_ = true;
          if (!processButtonSpaceStarted_) {
            processButtonSpaceStarted_ = true;
            EventButtonSpacePressed();
          }

          EventButtonSpaceHolding();
        }

        if (Input.GetKeyUp(buttonSpaceKeyCode[i])) {
          processButtonSpaceInProgress_ = false;
          if (!processButtonSpaceStarted_) {
            processButtonSpaceStarted_ = false;
            EventButtonSpacePressed();
          }

          processButtonSpaceStarted_ = false;

          EventButtonSpaceReleased();
        }
      }
    }

#endregion

#region touch
    private Vector3 firstTouchPosition_;
    private Vector3 previousTouchPosition_;
    private Vector3 lastTouchPosition_;
    private bool swipeStarted_ = false;
    private bool swipeEnded_ = false;
    private int swipeTouchId_;
    private Vector3[] swipeSpeed_ = new Vector3[SWIPE_SPEED_NUMBER_MAX];
    private int swipeSpeedNumber_ = 0;
    private Vector3 swipeSpeedAverage_;

#region swipe
    private System.Action<Vector2> eventsSwipe_;

    private void EventSwipe(Vector2 _swipeSpeed)
    {
      if (eventsSwipe_ != null) {
        eventsSwipe_(_swipeSpeed);
      }
    }

    public void AddSwipeListener(
        System.Action<Vector2> _eventSwipe
      )
    {
      RemoveSwipeListener(_eventSwipe);
        eventsSwipe_ += _eventSwipe;
    }

    public void RemoveSwipeListener(
        System.Action<Vector2> _eventSwipe
      )
    {
        eventsSwipe_ -= _eventSwipe;
    }
#endregion
#region move
    private System.Action<Vector2, Vector2> eventsMove_;

    private void EventMove(Vector2 _swipeMove, Vector2 _startMove)
    {
      if (eventsMove_ != null) {
        eventsMove_(_swipeMove, _startMove);
      }
    }

    public void AddMoveListener(
        System.Action<Vector2, Vector2> _eventMove
      )
    {
      RemoveMoveListener(_eventMove);
        eventsMove_ += _eventMove;
    }

    public void RemoveMoveListener(
        System.Action<Vector2, Vector2> _eventMove
      )
    {
        eventsMove_ -= _eventMove;
    }
#endregion
#region start move
    private System.Action<Vector2> eventsStartMove_;

    private void EventStartMove(Vector2 _startMove)
    {
      if (eventsStartMove_ != null) {
        eventsStartMove_(_startMove);
      }
    }

    public void AddStartMoveListener(
        System.Action<Vector2> _eventStartMove
      )
    {
      RemoveStartMoveListener(_eventStartMove);
        eventsStartMove_ += _eventStartMove;
    }

    public void RemoveStartMoveListener(
        System.Action<Vector2> _eventStartMove
      )
    {
        eventsStartMove_ -= _eventStartMove;
    }
#endregion

#region end move
    private System.Action<Vector2, Vector2, float> eventsEndMove_;

    private void EventEndMove(Vector2 _endMove, Vector2 _startMove, float _time)
    {
      if (eventsEndMove_ != null) {
        eventsEndMove_(_endMove, _startMove, _time);
      }
    }

    public void AddEndMoveListener(
        System.Action<Vector2, Vector2, float> _eventEndMove
      )
    {
      RemoveEndMoveListener(_eventEndMove);
        eventsEndMove_ += _eventEndMove;
    }

    public void RemoveEndMoveListener(
        System.Action<Vector2, Vector2, float> _eventEndMove
      )
    {
        eventsEndMove_ -= _eventEndMove;
    }
#endregion

#endregion

#region global variables
    public static float screenProportion;
    public static float screenProportionDiv;

    private float screenWidth;
    private float screenHeight;

    private float startTouchTimer_ = 0.0f;
#endregion

#region additional functions
    private void RefreshScreen()
    {
      screenWidth = Screen.width;
      screenHeight = Screen.height;

      screenProportion = screenWidth / screenHeight;
      screenProportionDiv = 1.0f / screenProportion;
    }

    private Vector2 GetViewportPosition(Vector2 _pixelPosition)
    {
      Vector2 viewportPosition = _pixelPosition;

      if (IsAppleTvRemoteActive()) {
        viewportPosition.x /= screenWidth;
        viewportPosition.y /= screenHeight;
      }
      else {
        viewportPosition.x /= screenWidth;
        viewportPosition.y /= screenHeight;
      }  

      return viewportPosition;
    }
#endregion

#region pad

    private Vector3 _previousPadPosition = Vector3.zero;
    private void ProcessPad(float _time)
    {
      Vector3 padMove = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);

      if (padMove.magnitude < _previousPadPosition.magnitude) {
        _previousPadPosition = padMove;
        padMove = Vector3.zero;

      }
      else {
        _previousPadPosition = padMove;
      }

      if (!swipeStarted_) {
        if (padMove.sqrMagnitude > PAD_DEAD_ZONE) {
          startTouchTimer_ = Time.time;
          firstTouchPosition_ = Vector3.zero;
          previousTouchPosition_ = Vector3.zero;
          lastTouchPosition_ = padMove;
          swipeStarted_ = true;
          swipeEnded_ = false;
          swipeSpeedNumber_ = 0;
          for (int i = 0; i < SWIPE_SPEED_NUMBER_MAX; ++ i) {
            swipeSpeed_[i] = Vector3.zero;
          }
          EventStartMove(lastTouchPosition_);
          previousTouchPosition_ = lastTouchPosition_;
        }
      }
      else if (padMove.sqrMagnitude > PAD_DEAD_ZONE) {
        lastTouchPosition_ += padMove * _time * PAD_SPEED;

        if (_time > 0.0f) {
          for (int i = SWIPE_SPEED_NUMBER_MAX - 1; i >= 1; -- i) {
            swipeSpeed_[i] = swipeSpeed_[i - 1];
          }
          swipeSpeed_[0] = (lastTouchPosition_ - previousTouchPosition_) / _time;

          ++ swipeSpeedNumber_;
          if (swipeSpeedNumber_ > SWIPE_SPEED_NUMBER_MAX) {
            swipeSpeedNumber_ = SWIPE_SPEED_NUMBER_MAX;
          }

          swipeSpeedAverage_ = Vector3.zero;
          for (int i = 0; i < swipeSpeedNumber_; ++ i) {
            swipeSpeedAverage_ += swipeSpeed_[i];
          }

          swipeSpeedAverage_ /= swipeSpeedNumber_;
        }

        EventMove(lastTouchPosition_ - previousTouchPosition_, lastTouchPosition_ - firstTouchPosition_);
        previousTouchPosition_ = lastTouchPosition_;
      }
      else {
        swipeStarted_ = false;
        if (! swipeEnded_) {
          swipeEnded_ = true;
        }

        EventEndMove(lastTouchPosition_, firstTouchPosition_, Time.time - startTouchTimer_);
      }
    }
#endregion

#region mouse
    private void ProcessMouse(float _time)
    {
      Vector2 viewportPosition = GetViewportPosition(Input.mousePosition);

      if (! swipeStarted_) {
        if (Input.GetMouseButtonDown(0)) {
          startTouchTimer_ = Time.time;
          firstTouchPosition_ = viewportPosition;
          previousTouchPosition_ = viewportPosition;
          lastTouchPosition_ = viewportPosition;
          swipeStarted_ = true;
          swipeEnded_ = false;
          swipeSpeedNumber_ = 0;
          for (int i = 0; i < SWIPE_SPEED_NUMBER_MAX; ++ i) {
            swipeSpeed_[i] = Vector3.zero;
          }
          EventStartMove(lastTouchPosition_);
        }
      }
      else if (Input.GetMouseButton(0)) {
        lastTouchPosition_ = viewportPosition;

        if (_time > 0.0f) {
          for (int i = SWIPE_SPEED_NUMBER_MAX - 1; i >= 1; -- i) {
            swipeSpeed_[i] = swipeSpeed_[i - 1];
          }
          swipeSpeed_[0] = (lastTouchPosition_ - previousTouchPosition_) / _time;

          ++ swipeSpeedNumber_;
          if (swipeSpeedNumber_ > SWIPE_SPEED_NUMBER_MAX) {
            swipeSpeedNumber_ = SWIPE_SPEED_NUMBER_MAX;
          }

          swipeSpeedAverage_ = Vector3.zero;
          for (int i = 0; i < swipeSpeedNumber_; ++ i) {
            swipeSpeedAverage_ += swipeSpeed_[i];
          }

          swipeSpeedAverage_ /= swipeSpeedNumber_;
        }

        EventMove(lastTouchPosition_ - previousTouchPosition_, lastTouchPosition_ - firstTouchPosition_);
        previousTouchPosition_ = lastTouchPosition_;
      }
      else {
        swipeStarted_ = false;
        if (! swipeEnded_) {
          swipeEnded_ = true;
          EventSwipe(swipeSpeedAverage_);
        }

        EventEndMove(lastTouchPosition_, firstTouchPosition_, Time.time - startTouchTimer_);
      }
    }
#endregion

#region touch
    private void ProcessTouch(float _time)
    {
      if (Input.touchCount == 0) {
        swipeStarted_ = false;
      }

      for (int i = 0; i < Input.touchCount; ++ i) {
        Touch touch = Input.GetTouch(i);

        if (! swipeStarted_) {
          if (touch.phase == TouchPhase.Began) {
            Vector2 viewportPosition = GetViewportPosition(touch.position);

            startTouchTimer_ = Time.time;
            firstTouchPosition_ = viewportPosition;
            previousTouchPosition_ = viewportPosition;
            lastTouchPosition_ = viewportPosition;
            swipeTouchId_ = touch.fingerId;
            swipeStarted_ = true;
            swipeEnded_ = false;
            swipeSpeedNumber_ = 0;
            for (int j = 0; j < SWIPE_SPEED_NUMBER_MAX; ++ j) {
              swipeSpeed_[j] = Vector3.zero;
            }
            EventStartMove(lastTouchPosition_);
          }
        }

        else {
          // if another finger triggers the screen
          if (touch.fingerId != swipeTouchId_) {
            continue;
          }

          // if the swipe finger is alive
          if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
            Vector2 viewportPosition = GetViewportPosition(touch.position);

            lastTouchPosition_ = viewportPosition;

            if (_time > 0.0f) {
              for (int j = SWIPE_SPEED_NUMBER_MAX - 1; j >= 1; -- j) {
                swipeSpeed_[j] = swipeSpeed_[j - 1];
              }
              swipeSpeed_[0] = (lastTouchPosition_ - previousTouchPosition_) / _time;

              ++ swipeSpeedNumber_;
              if (swipeSpeedNumber_ > SWIPE_SPEED_NUMBER_MAX) {
                swipeSpeedNumber_ = SWIPE_SPEED_NUMBER_MAX;
              }

              swipeSpeedAverage_ = Vector3.zero;
              for (int j = 0; j < swipeSpeedNumber_; ++ j) {
                swipeSpeedAverage_ += swipeSpeed_[j];
              }

              swipeSpeedAverage_ /= swipeSpeedNumber_;
            }

            EventMove(lastTouchPosition_ - previousTouchPosition_, lastTouchPosition_ - firstTouchPosition_);
            previousTouchPosition_ = lastTouchPosition_;
            break;
          }
          // if we let go of the finger
          else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
            Vector2 viewportPosition = GetViewportPosition(touch.position);

            lastTouchPosition_ = viewportPosition;
            swipeStarted_ = false;
            if (! swipeEnded_) {
              swipeEnded_ = true;
              EventSwipe(swipeSpeedAverage_);
            }

            EventEndMove(lastTouchPosition_, firstTouchPosition_, Time.time - startTouchTimer_);
            break;
          }
        }
      }
    }
#endregion
#region accelerometer
    // Source1: http://answers.unity3d.com/questions/372599/iphone-gyroscope-and-gravity-data.html
    // Source2: http://answers.unity3d.com/questions/713679/ipad-rotation-returns-difference-between-gyroscop.html

    // Correct rotation
    private static Quaternion ConvertRotation(Quaternion q) {
      return new Quaternion(q.x, q.y, -q.z, -q.w);
    }

    private string TestGyro(float x, float y, float z, int number)
    {
      string text = string.Empty;

      Quaternion rot = Quaternion.identity;
      rot.eulerAngles = new Vector3(x * 90.0f, y * 90.0f, z * 90.0f);
      rot = ConvertRotation(rot);

      // Get the rotation of the gravity component of acceleration
      Vector3 absoluteAcceleration = Quaternion.Inverse(rot) * Input.acceleration;
      Vector3 absoluteAcceleration2 = rot * Input.acceleration;

      text += "_absoluteAcceleration " + number + ": (" + absoluteAcceleration.x * 100.0f + ","
        + absoluteAcceleration.y * 100.0f + "," + absoluteAcceleration.z * 100.0f + ")\n";

      text += "_absoluteAcceleration2 " + number + ": (" + absoluteAcceleration2.x * 100.0f + ","
        + absoluteAcceleration2.y * 100.0f + "," + absoluteAcceleration2.z * 100.0f + ")\n";

      return text;
    }

    private void ProcessAccelerometer(float _time)
    {
      Gyroscope gyro = Input.gyro;
      if (gyro != null) {
        if (gyro.enabled) {
          string logs = string.Empty;

          Vector3 gravity = gyro.gravity;
          int number = 0;
          logs += TestGyro(gravity.x, gravity.y, gravity.z + 1, number ++);
          logs += TestGyro(gravity.x, gravity.y, -(gravity.z + 1), number ++);
          logs += TestGyro(-gravity.x, gravity.y, gravity.z + 1, number ++);
          logs += TestGyro(-gravity.x, gravity.y, -(gravity.z + 1), number ++);
          logs += TestGyro(gravity.x, -gravity.y, gravity.z + 1, number ++);
          logs += TestGyro(gravity.x, -gravity.y, -(gravity.z + 1), number ++);
          logs += TestGyro(-gravity.x, -gravity.y, gravity.z + 1, number ++);
          logs += TestGyro(-gravity.x, -gravity.y, -(gravity.z + 1), number ++);
          logs += TestGyro(gravity.y, gravity.x, gravity.z + 1, number ++);
          logs += TestGyro(gravity.y, gravity.x, -(gravity.z + 1), number ++);
          logs += TestGyro(-gravity.y, gravity.x, gravity.z + 1, number ++);
          logs += TestGyro(-gravity.y, gravity.x, -(gravity.z + 1), number ++);
          logs += TestGyro(gravity.y, -gravity.x, gravity.z + 1, number ++);
          logs += TestGyro(gravity.y, -gravity.x, -(gravity.z + 1), number ++);
          logs += TestGyro(-gravity.y, -gravity.x, gravity.z + 1, number ++);
          logs += TestGyro(-gravity.y, -gravity.x, -(gravity.z + 1), number ++);
          logs += TestGyro(gravity.x, gravity.z + 1, gravity.y, number ++);
          logs += TestGyro(gravity.x, -(gravity.z + 1), gravity.y, number ++);
          logs += TestGyro(-gravity.x, gravity.z + 1, gravity.y, number ++);
          logs += TestGyro(-gravity.x, -(gravity.z + 1), gravity.y, number ++);
          logs += TestGyro(gravity.x, gravity.z + 1, -gravity.y, number ++);
          logs += TestGyro(gravity.x, -(gravity.z + 1), -gravity.y, number ++);
          logs += TestGyro(-gravity.x, gravity.z + 1, -gravity.y, number ++);
          logs += TestGyro(-gravity.x, -(gravity.z + 1), -gravity.y, number ++);
          logs += TestGyro(gravity.y, gravity.z + 1, gravity.x, number ++);
          logs += TestGyro(gravity.y, -(gravity.z + 1), gravity.x, number ++);
          logs += TestGyro(-gravity.y, gravity.z + 1, gravity.x, number ++);
          logs += TestGyro(-gravity.y, -(gravity.z + 1), gravity.x, number ++);
          logs += TestGyro(gravity.y, gravity.z + 1, -gravity.x, number ++);
          logs += TestGyro(gravity.y, -(gravity.z + 1), -gravity.x, number ++);
          logs += TestGyro(-gravity.y, gravity.z + 1, -gravity.x, number ++);
          logs += TestGyro(-gravity.y, -(gravity.z + 1), -gravity.x, number ++);
          logs += TestGyro(gravity.z + 1, gravity.x, gravity.y, number ++);
          logs += TestGyro(-(gravity.z + 1), gravity.x, gravity.y, number ++);
          logs += TestGyro(gravity.z + 1, -gravity.x, gravity.y, number ++);
          logs += TestGyro(-(gravity.z + 1), -gravity.x, gravity.y, number ++);
          logs += TestGyro(gravity.z + 1, gravity.x, -gravity.y, number ++);
          logs += TestGyro(-(gravity.z + 1), gravity.x, -gravity.y, number ++);
          logs += TestGyro(gravity.z + 1, -gravity.x, -gravity.y, number ++);
          logs += TestGyro(-(gravity.z + 1), -gravity.x, -gravity.y, number ++);
          logs += TestGyro(gravity.z + 1, gravity.y, gravity.x, number ++);
          logs += TestGyro(-(gravity.z + 1), gravity.y, gravity.x, number ++);
          logs += TestGyro(gravity.z + 1, -gravity.y, gravity.x, number ++);
          logs += TestGyro(-(gravity.z + 1), -gravity.y, gravity.x, number ++);
          logs += TestGyro(gravity.z + 1, gravity.y, -gravity.x, number ++);
          logs += TestGyro(-(gravity.z + 1), gravity.y, -gravity.x, number ++);
          logs += TestGyro(gravity.z + 1, -gravity.y, -gravity.x, number ++);
          logs += TestGyro(-(gravity.z + 1), -gravity.y, -gravity.x, number ++);

          Debug.Log(logs);
        }
      }
    }
#endregion

#region apple tv remote
    public static bool IsAppleTvRemoteActive()
    {
#if UNITY_TVOS
      return true;
#else
      return false;
#endif
    }
#endregion

#region pad
    public static bool IsPadActive()
    {
      return IsPs4PadActive();
    }

    public static bool IsPs4PadActive()
    {
#if UNITY_PS4
      return true;
#else
      return false;
#endif
    }
#endregion

#region Unity Multiplayer X (Multiplayer functions)
    public static float MultiplayerX()
    {
      if (IsAppleTvRemoteActive()) {
        return screenProportionDiv;
      }

      return 1.0f;
    }
#endregion

#region controllers

    public class ControllerInfo
    {
      public int type;
      public string name;
    }

    private void EventControllerChange(int _controllerType)
    {
      if (eventsControllerChange_ != null) {
        eventsControllerChange_(_controllerType);
      }
    }

    public void AddControllerChangeListener(
        System.Action<int> _eventControllerChange
      )
    {
      RemoveControllerChangeListener(_eventControllerChange);
      eventsControllerChange_ += _eventControllerChange;
    }

    public void RemoveControllerChangeListener(
        System.Action<int> _eventControllerChange
      )
    {
      eventsControllerChange_ -= _eventControllerChange;
    }

    private System.Action<int> eventsControllerChange_;
    private int activeControllerType_ = MOUSE_AND_KEYBOARD;

    private void InitControllers()
    {
      activeControllerType_ = MOUSE_AND_KEYBOARD;
    }

    private void AddControllers()
    {
    }

    private void ActivateController(int id, string name)
    {
      int type = CONTROLLER_INVALID;

      if (Regex.IsMatch(name, "Remote", RegexOptions.IgnoreCase)) {
        type = APPLE_TV_REMOTE;
      }
      else {
        type = UNKNOWN_JOYSTICK;
      }

      if (type != activeControllerType_) {
        activeControllerType_ = type;
        EventControllerChange(activeControllerType_);
      }
    }

    private void ActivateMouseAndKeyboard()
    {
      if (activeControllerType_ != MOUSE_AND_KEYBOARD) {
        activeControllerType_ = MOUSE_AND_KEYBOARD;
        EventControllerChange(activeControllerType_);
      }
    }

    private void ProcessControllers()
    {
      string[] controllers = Input.GetJoystickNames();

      // Intermidiate the device changing
      if (Input.anyKeyDown) {
        for (int i = 0; i < controllers.Length; ++ i) {
          if (string.IsNullOrEmpty(controllers[i])) {
            continue;
          }

          switch (i) {
          case 0:
            if (Input.GetKeyDown(KeyCode.Joystick1Button0) ||
              Input.GetKeyDown(KeyCode.Joystick1Button1) ||
              Input.GetKeyDown(KeyCode.Joystick1Button10) ||
              Input.GetKeyDown(KeyCode.Joystick1Button11) ||
              Input.GetKeyDown(KeyCode.Joystick1Button12) ||
              Input.GetKeyDown(KeyCode.Joystick1Button13) ||
              Input.GetKeyDown(KeyCode.Joystick1Button14) ||
              Input.GetKeyDown(KeyCode.Joystick1Button15) ||
              Input.GetKeyDown(KeyCode.Joystick1Button16) ||
              Input.GetKeyDown(KeyCode.Joystick1Button17) ||
              Input.GetKeyDown(KeyCode.Joystick1Button18) ||
              Input.GetKeyDown(KeyCode.Joystick1Button19) ||
              Input.GetKeyDown(KeyCode.Joystick1Button2) ||
              Input.GetKeyDown(KeyCode.Joystick1Button3) ||
              Input.GetKeyDown(KeyCode.Joystick1Button4) ||
              Input.GetKeyDown(KeyCode.Joystick1Button5) ||
              Input.GetKeyDown(KeyCode.Joystick1Button6) ||
              Input.GetKeyDown(KeyCode.Joystick1Button7) ||
              Input.GetKeyDown(KeyCode.Joystick1Button8) ||
              Input.GetKeyDown(KeyCode.Joystick1Button9)
            )
            {
              ActivateController(i, controllers[i]);
            }
            break;

          case 1:
            if (Input.GetKeyDown(KeyCode.Joystick2Button0) ||
              Input.GetKeyDown(KeyCode.Joystick2Button1) ||
              Input.GetKeyDown(KeyCode.Joystick2Button10) ||
              Input.GetKeyDown(KeyCode.Joystick2Button11) ||
              Input.GetKeyDown(KeyCode.Joystick2Button12) ||
              Input.GetKeyDown(KeyCode.Joystick2Button13) ||
              Input.GetKeyDown(KeyCode.Joystick2Button14) ||
              Input.GetKeyDown(KeyCode.Joystick2Button15) ||
              Input.GetKeyDown(KeyCode.Joystick2Button16) ||
              Input.GetKeyDown(KeyCode.Joystick2Button17) ||
              Input.GetKeyDown(KeyCode.Joystick2Button18) ||
              Input.GetKeyDown(KeyCode.Joystick2Button19) ||
              Input.GetKeyDown(KeyCode.Joystick2Button2) ||
              Input.GetKeyDown(KeyCode.Joystick2Button3) ||
              Input.GetKeyDown(KeyCode.Joystick2Button4) ||
              Input.GetKeyDown(KeyCode.Joystick2Button5) ||
              Input.GetKeyDown(KeyCode.Joystick2Button6) ||
              Input.GetKeyDown(KeyCode.Joystick2Button7) ||
              Input.GetKeyDown(KeyCode.Joystick2Button8) ||
              Input.GetKeyDown(KeyCode.Joystick2Button9)
            )
            {
              ActivateController(i, controllers[i]);
            }
            break;

          case 2:
            if (Input.GetKeyDown(KeyCode.Joystick3Button0) ||
              Input.GetKeyDown(KeyCode.Joystick3Button1) ||
              Input.GetKeyDown(KeyCode.Joystick3Button10) ||
              Input.GetKeyDown(KeyCode.Joystick3Button11) ||
              Input.GetKeyDown(KeyCode.Joystick3Button12) ||
              Input.GetKeyDown(KeyCode.Joystick3Button13) ||
              Input.GetKeyDown(KeyCode.Joystick3Button14) ||
              Input.GetKeyDown(KeyCode.Joystick3Button15) ||
              Input.GetKeyDown(KeyCode.Joystick3Button16) ||
              Input.GetKeyDown(KeyCode.Joystick3Button17) ||
              Input.GetKeyDown(KeyCode.Joystick3Button18) ||
              Input.GetKeyDown(KeyCode.Joystick3Button19) ||
              Input.GetKeyDown(KeyCode.Joystick3Button2) ||
              Input.GetKeyDown(KeyCode.Joystick3Button3) ||
              Input.GetKeyDown(KeyCode.Joystick3Button4) ||
              Input.GetKeyDown(KeyCode.Joystick3Button5) ||
              Input.GetKeyDown(KeyCode.Joystick3Button6) ||
              Input.GetKeyDown(KeyCode.Joystick3Button7) ||
              Input.GetKeyDown(KeyCode.Joystick3Button8) ||
              Input.GetKeyDown(KeyCode.Joystick3Button9)
            )
            {
              ActivateController(i, controllers[i]);
            }
            break;

          case 3:
            if (Input.GetKeyDown(KeyCode.Joystick4Button0) ||
              Input.GetKeyDown(KeyCode.Joystick4Button1) ||
              Input.GetKeyDown(KeyCode.Joystick4Button10) ||
              Input.GetKeyDown(KeyCode.Joystick4Button11) ||
              Input.GetKeyDown(KeyCode.Joystick4Button12) ||
              Input.GetKeyDown(KeyCode.Joystick4Button13) ||
              Input.GetKeyDown(KeyCode.Joystick4Button14) ||
              Input.GetKeyDown(KeyCode.Joystick4Button15) ||
              Input.GetKeyDown(KeyCode.Joystick4Button16) ||
              Input.GetKeyDown(KeyCode.Joystick4Button17) ||
              Input.GetKeyDown(KeyCode.Joystick4Button18) ||
              Input.GetKeyDown(KeyCode.Joystick4Button19) ||
              Input.GetKeyDown(KeyCode.Joystick4Button2) ||
              Input.GetKeyDown(KeyCode.Joystick4Button3) ||
              Input.GetKeyDown(KeyCode.Joystick4Button4) ||
              Input.GetKeyDown(KeyCode.Joystick4Button5) ||
              Input.GetKeyDown(KeyCode.Joystick4Button6) ||
              Input.GetKeyDown(KeyCode.Joystick4Button7) ||
              Input.GetKeyDown(KeyCode.Joystick4Button8) ||
              Input.GetKeyDown(KeyCode.Joystick4Button9)
            )
            {
              ActivateController(i, controllers[i]);
            }
            break;
          }
        }
      }
    }
#endregion

#region unity events
    private float previousRealTime_;

    private void Update()
    {
      float realTime = Time.realtimeSinceStartup;
      float _time = MassUtils.GetRealFrameTime(realTime - previousRealTime_);
      previousRealTime_ = realTime;

      RefreshScreen();

      ProcessButtonEscape();
      ProcessButtonEnter();
      ProcessButtonSpace();

      ProcessControllers();

      // A touch or a click takes the input back from a pad; one source drives the swipe at a time.
      if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
        ActivateMouseAndKeyboard();
      }

      if (IsPadActive() || activeControllerType_ != MOUSE_AND_KEYBOARD) {
        ProcessPad(_time);
      }
      else if (Input.touchCount > 0) {
        ProcessTouch(_time);
      }
      else {
        ProcessMouse(_time);
      }
    }
#endregion
  }
}
