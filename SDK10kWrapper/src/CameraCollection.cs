/*
 * Keeps an ordered list of CameraBox controls that all share the ParentForm of the first box
 * added, and silently drops boxes from any other form. Count, the indexer and enumeration all read
 * the same private list, so their order is the order in which boxes were added.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;

namespace SDK10kWrapper
{
    internal class CameraCollection : System.Collections.IEnumerable
    {
        private List<CameraBox> boxes;

        public CameraCollection()
        {
            boxes = new List<CameraBox>();
        }

        public void Add(CameraBox cambox)
        {
            // Only the first box fixes the form. An empty list accepts any box, and two boxes
            // whose ParentForm is null count as the same form.
            if (boxes.Count > 0)
                if (cambox.ParentForm != boxes[0].ParentForm) return;

            boxes.Add(cambox);
        }

        public void Remove(CameraBox cambox)
        {
            // A box that is not in the list is ignored.
            boxes.Remove(cambox);
        }

        public void Clear()
        {
            boxes.Clear();
        }

        public int Count
        {
            get { return boxes.Count; }
        }

        public CameraBox this[int index]
        {
            get { return boxes[index]; }
            set { boxes[index] = value; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return boxes.GetEnumerator();
        }

        #region General Wrapper Functions
        public void PlayAll()
        {

        }

        public void PauseAll()
        {

        }

        public void StopAll()
        {

        }

        public void CaptureAll()
        {

        }

        public void ChangeModeAll(CameraMode mode)
        {

        }

        public void ConnectAll()
        {

        }
        public void DisconnectAll()
        {

        }
        public void StartRecordAll()
        {

        }
        public void StartRecordAll(string folderPath)
        {

        }
        #endregion

    }

}
