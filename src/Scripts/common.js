// Script functions shared by the Academics pages (loaded by CAPMaster.master).
