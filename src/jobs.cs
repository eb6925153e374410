/*
 * A job entry wraps a jobinfo record that its constructor creates. The jobinfo strings start null
 * and its numbers start at zero. padding is never set here.
 */
namespace SPA
{
    public class jobinfo
    {
        public string job_id;
        public string run_id;
        public int stat;
        public string prog;
        public string created;
        public string tm_crea;
        public string user_id;
        public string tm_open;
        public int job_slot;
        public string job_path;
        public string work_path;
        public double vers;
    }

    public class jobs
    {
        public jobinfo data;
        public string padding;

        public jobs()
        {
            data = new jobinfo();
        }


    }
}
