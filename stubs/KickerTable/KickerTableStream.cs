// Stands in for the open HID connection to a table controller board (HidSharp's HidStream).
using HidSharp;
using System;
using System.Collections.Generic;

namespace KickerTable
{
    public class KickerTableStream : HidStream
    {
        private readonly SimulatedTable table;
        private readonly Queue<byte[]> answers = new Queue<byte[]>();

        public KickerTableStream(HidDevice device, SimulatedTable table) : base(device)
        {
            this.table = table;
        }

        public override int ReadTimeout { get; set; }
        public override int WriteTimeout { get; set; }

        public override void Write(byte[] buffer, int offset, int count)
        {
            byte[] report = new byte[65];
            Array.Copy(buffer, offset, report, 0, Math.Min(count, report.Length));
            byte[] answer = table.Handle(report);
            if (answer != null)
                answers.Enqueue(answer);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // This stub throws at once when no answer is queued and ignores ReadTimeout, unlike
            // HidSharp, which waits up to ReadTimeout before throwing TimeoutException.
            if (answers.Count == 0)
                throw new TimeoutException("no answer from table " + table.Number);
            byte[] answer = answers.Dequeue();
            int length = Math.Min(count, answer.Length);
            Array.Copy(answer, 0, buffer, offset, length);
            return length;
        }

        public override void GetFeature(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override void SetFeature(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
