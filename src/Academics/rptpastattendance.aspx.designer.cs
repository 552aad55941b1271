public partial class Academics_rptpastattendance
{
    protected global::CourseBatchControl CourseBatchControl1;
}
