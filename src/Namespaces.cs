// Namespaces that the code names only in using directives; nothing is taken from them, they
// merely have to exist.
namespace PMSBL.Common { }
namespace PMSBL.Helper { }
namespace PMSBL.Utilities { }
namespace PMSBL.Parent { }
namespace PMSBL.Mapper { }
namespace PMSBL.DAL { }
namespace PMSBL.Business { }
namespace PMSBL.Business.Operator { }
namespace PMSBL.Entity.Common { }
namespace BizLogic.Manager { }
namespace DataAccessLayer.Common { }
namespace PMSDAL.Entity { }
namespace PMSDAL.Interfaces { }
namespace PMSDAL.ProfilingAndSelection { }
