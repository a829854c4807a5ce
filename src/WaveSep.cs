/*
 * Moves this object right at one unit per second from x = -0.5, jumping back by width_wrap
 * whenever the counter reaches it.
 */
using UnityEngine;


public class WaveSep : MonoBehaviour 
    {
        public float width_wrap = 1.142857f;

        public float counter;


        private void Update() {
            if (counter >= width_wrap)
            {
                counter -= width_wrap;
            }
            counter += Time.deltaTime;
            transform.position = Vector3.right*counter - Vector3.right*0.5f;
        }
    }
